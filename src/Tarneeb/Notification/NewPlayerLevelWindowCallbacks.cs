/*
 * Listens for player level changes while this object exists and queues a level-up notice that can
 * send the player to the Customize page.
 */
using Tarneeb.Data;
using Tarneeb.MainMenu;
using Tarneeb.Enums;
using UnityEngine;

namespace Tarneeb.Notification
{
    public class NewPlayerLevelWindowCallbacks : MonoBehaviour
    {
        private void Start()
        {
            PlayerData.Instance.LvlChange += OnLevelChanged;
        }

        private void OnDestroy()
        {
            PlayerData.Instance.LvlChange -= OnLevelChanged;
        }

        private void OnLevelChanged(int newLevel)
        {
            // No notice is shown for level 1 or below, or when GameData reports a next table other
            // than None.
            if (newLevel <= 1 || GameData.Instance.GetNexTable() != GameTables.None)
            {
                return;
            }

            NewLvlNotificationData data = new NewLvlNotificationData();
            data.SetTitle(TextKeys.NotW32);
            data.SetDescription(TextKeys.NotW10);
            data.SetNextAction(response =>
            {
                // Button1 in NotificationWindow reports 0, and it opens Customize. Other responses
                // only close the notice.
                if (response == 0)
                {
                    MainMenuController.instance.OpenNewPage(PageType.Customize);
                }
            });

            NotifacationMeneger.Instance.ShowNewLevelNotification(data);
        }
    }
}
