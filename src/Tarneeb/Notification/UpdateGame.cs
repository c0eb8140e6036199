/*
 * Shows an update-required window, and when GoToStore is invoked sends the player to the game's
 * store page and closes the app.
 */
using UnityEngine;
using Tarneeb.Localization;
using Tarneeb.Enums;

namespace Tarneeb.Notification
{
    public class UpdateGame : MonoBehaviour
    {
        [SerializeField]
        TextMeshLocalization description;
        [SerializeField]
        GameObject window;

        public void ShowNotification(int languageKey)
        {
            window.SetActive(true);
        }

        void GoToStore()
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.draveto.tarneeb");
            Application.Quit();
        }

    }
}
