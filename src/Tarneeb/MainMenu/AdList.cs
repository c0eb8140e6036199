using System;
using Tarneeb.Utils;

namespace Tarneeb.MainMenu
{
    /// <summary>
    /// The PlayerList window, opened for an empty seat of a private table. The table sets key to
    /// the seat and subscribes AddFreend; the add button reports the seat, and the table then opens
    /// the friend/bot picker (AddPlayersToTable) for it.
    /// </summary>
    public class AdList : Window
    {
        public Action<string> AddFreend;
        public string key;

        /// <summary>
        /// Not called from code; wired to the window's add button in the scene.
        /// </summary>
        private void ClickedMe()
        {
            ActionHelper.CallAction(AddFreend, key);
        }
    }
}
