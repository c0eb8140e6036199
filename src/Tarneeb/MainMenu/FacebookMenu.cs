using Facebook.Unity;
using UnityEngine;

namespace Tarneeb.Facebook
{
    /// <summary>
    /// Facebook sharing and invites of the main menu, on the MainMenuController object. Both only
    /// open the Facebook dialogs; nothing is given for them here (invite rewards come from the
    /// server through the inbox).
    /// </summary>
    public class FacebookMenu : MonoBehaviour
    {
        private const string InviteMessage = "Come and play Tarneeb with me!";

        public void ShareAchievement(string title, string description)
        {
            FB.ShareLink(title, description, (shared) =>
            {
                Debug.Log("Facebook share: " + (shared ? "shared" : "not shared"));
            });
        }

        public void InviteFriends()
        {
            FB.AppRequest(InviteMessage, (invited) =>
            {
                Debug.Log("Facebook invites sent: " + invited.Count);
            });
        }
    }
}
