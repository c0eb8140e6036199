using UnityEngine;

namespace Tarneeb.MainMenu
{
    /// <summary>
    /// Page (PageType.CustomizeScreenShot) where the player poses the avatar, with a friend's
    /// avatar beside it, in front of a chosen background. Its buy button is shown while the chosen
    /// background is locked.
    /// </summary>
    public class CustomizeScreenShot : Page
    {
        public static CustomizeScreenShot instance;

        [SerializeField]
        private GameObject buyButton;

        private void Awake()
        {
            instance = this;
        }

        public void SetActiveBuyButton(bool active)
        {
            buyButton.SetActive(active);
        }
    }
}
