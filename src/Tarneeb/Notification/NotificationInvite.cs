/*
 * Shows the notification window for a game invite. It fills in the inviter name, arena, entry fee
 * and required swag points from the invite data, and colours red any cost the player can't cover.
 * It then stores the invite's next action and shows itself. Data of any other type hides the
 * window instead.
 */
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Localization;
using Tarneeb.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Tarneeb.Notification
{
    public class NotificationInvite : NotificationWindow
    {
        [SerializeField]
        private TextMeshLocalization inviterName;

        [SerializeField]
        private TextMeshLocalization arenaName;

        [SerializeField]
        private TextMeshLocalization entreFee;

        [SerializeField]
        private TextMeshLocalization needSwagPoints;

        public override void ShowMe<T>(T data)
        {
            InviteNotificationData inviteData = data as InviteNotificationData;

            if (inviteData == null)
            {
                HideMe();
                return;
            }

            inviterName.SetString(inviteData.GetInviterName());
            // The arena text key is found by the table code's name, so each code needs a TextKeys
            // member of that name.
            arenaName.SetText(EnumHelper.GetEnumFromString<TextKeys>(inviteData.GetTableCode().ToString()));

            entreFee.SetText(TextKeys.CT5, inviteData.GetEntreFee());
            needSwagPoints.SetText(TextKeys.CT6, inviteData.GetNeedSwagPoints());

            // Red marks a fee above the player's soft currency; an equal amount stays yellow.
            entreFee.GetTextMesh().color = inviteData.GetEntreFee() > PlayerData.Instance.GetSoftCurrency() ? Color.red : Color.yellow;
            needSwagPoints.GetTextMesh().color = inviteData.GetNeedSwagPoints() > PlayerData.Instance.GetSwagPoints() ? Color.red : new Color(1, 0.2f, 1);

            NextAction = inviteData.GetNextAction();
            gameObject.SetActive(true);
        }
    }
}
