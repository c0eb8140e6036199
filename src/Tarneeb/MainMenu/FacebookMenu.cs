using System;
using System.Linq;
using Facebook.Unity;
using UnityEngine;

namespace Tarneeb.Facebook
{
    /// <summary>
    /// Facebook sharing and invites of the main menu, on the MainMenuController object. Both only
    /// open the Facebook dialogs; nothing is given for them here (invite rewards come from the
    /// server through the inbox). The SDK is initialised once, when the menu starts.
    /// </summary>
    public class FacebookMenu : MonoBehaviour
    {
        private const string InviteMessage = "Come and play Tarneeb with me!";

        /// <summary>
        /// The game's store page, the link a share carries (the one UpdateGame opens).
        /// </summary>
        private const string StoreLink = "https://play.google.com/store/apps/details?id=com.draveto.tarneeb";

        void Start()
        {
            if (!FB.IsInitialized)
            {
                FB.Init();
            }
        }

        public void ShareAchievement(string title, string description)
        {
            FB.ShareLink(new Uri(StoreLink), title, description, callback: (result) =>
            {
                Debug.Log("Facebook share: " + (string.IsNullOrEmpty(result.Error) && !result.Cancelled ? "shared" : "not shared"));
            });
        }

        public void InviteFriends()
        {
            FB.AppRequest(InviteMessage, callback: (result) =>
            {
                Debug.Log("Facebook invites sent: " + (result.To == null ? 0 : result.To.Count()));
            });
        }
    }
}
