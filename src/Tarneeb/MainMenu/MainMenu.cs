/*
 * Main menu page that, each time it is enabled, asks its avatar object to load the avatar for the
 * current player's ID.
 */
using Tarneeb.Data;
using Tarneeb.MainMenu.Avatar;

namespace Tarneeb.MainMenu
{

    public class MainMenu : Page
    {
        public ProfileAvatarUIObject mainMenuAvatar;

        private void OnEnable()
        {
            SetAvatar();
        }

        private void SetAvatar()
        {
            mainMenuAvatar.AvatarRequest(PlayerData.Instance.GetId());
        }
    }
}
