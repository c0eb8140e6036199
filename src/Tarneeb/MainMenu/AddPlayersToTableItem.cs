/*
 * Fills one row of the seat-picking list and, when tapped, either seats that player at the chosen
 * place or refuses an offline friend. SetData must run first, because it stores the friend, id,
 * table and seat that ClickedMe later uses. A null friend marks the row as a bot.
 */
using Tarneeb.Data.Friends;
using Tarneeb.Enums;
using Tarneeb.Localization;
using Tarneeb.MainMenu.Avatar;
using Tarneeb.Notification;
using UnityEngine;

namespace Tarneeb.MainMenu {
    public class AddPlayersToTableItem : MonoBehaviour {
        [SerializeField]
        private TextMeshLocalization friendName;
        [SerializeField]
        private TextMeshLocalization trophies;
        [SerializeField]
        private MainMenuController mm;
        [SerializeField]
        private ProfileAvatarUIObject friendAvatar;
        [SerializeField]
        private tk2dSprite onlineIcon;
        [SerializeField]
        private tk2dSlicedSprite bg;
        [SerializeField]
        private GameObject rank;
        [SerializeField]
        private GameObject rankCount;

        private CreateTableTable table;
        private string playerId;
        private string place;

        /// <summary>
        /// Null means the row is a bot, and ClickedMe then always seats it.
        /// </summary>
        private FriendData _fd;

        public void SetData(FriendData fd, string name, int trophies, string playerId, CreateTableTable table, string place) {
            friendName.SetString(name);
            this.trophies.SetString(trophies, false);
            this.playerId = playerId;
            this.table = table;
            this.place = place;
            _fd = fd;
            // Online friends get a green dot and a white background, and offline ones get red and
            // gray.
            if (fd != null)
            {
                onlineIcon.color = fd.GetOnlineStatus() ? Color.green : Color.red; 
                bg.color = fd.GetOnlineStatus() ? Color.white : Color.gray; 
                friendAvatar.AvatarRequest(playerId);
            }
            else
            {
                // Bots have no online state or rank, so those parts are hidden and a bot avatar
                // loads.
                onlineIcon.gameObject.SetActive(false);
                friendAvatar.AvatarRequest(AvatarTypeConfig.AVATAR_BOT);
                rankCount.SetActive(false);
                rank.SetActive(false);
            }
        }

        private void ClickedMe() {
            // Only an offline friend is refused; its single-button notice closes this window and
            // reopens the player list once dismissed.
            if(_fd != null && _fd.GetOnlineStatus() == false)
            {
                NotificationData notifData = new NotificationData();
                notifData.SetTitleKey(TextKeys.mes15);
                notifData.SetDescription(TextKeys.NWCT9);
                notifData.SetButtons(new int[] { 2 });
                notifData.SetNextAction(response =>
                    {
                        mm.CloseWindow();
                        mm.OpenNewWindow(WindowsType.PlayerList);
                    }
                );
                NotifacationMeneger.Instance.ShowNotification(notifData);
            }
            else
            {
                // Online friends and bots are handed to the table with the stored seat, and the
                // window closes without waiting for the result.
                table.TryAddPlayerToTable(playerId, place);
                mm.CloseWindow(); 
            }            
        }
    }
}
