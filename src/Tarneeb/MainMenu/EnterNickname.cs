using System;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Localization;
using Tarneeb.Server;
using Tarneeb.Utils;
using UnityEngine;

namespace Tarneeb.MainMenu
{
    /// <summary>
    /// Nickname field used when a character is made and in the profile's change-name window: keeps
    /// the typed name and sends it to the server as the player's Nickname.
    /// </summary>
    public class EnterNickname : MonoBehaviour
    {
        [SerializeField]
        private TextMeshLocalization nicknameText;

        private string _nickname = string.Empty;

        /// <summary>
        /// Typing: the field's text is now text.
        /// </summary>
        private void EnterText(string text)
        {
            _nickname = text;
            nicknameText.SetString(text, true);
        }

        /// <summary>
        /// An empty name answers false and sends nothing. Otherwise done gets the server's
        /// ChangeStatus (false when it is missing) and an accepted name becomes the player's name. A server error gives no
        /// answer, because ServerData.SendNewRequest calls back only on success.
        /// </summary>
        public void ChangeName(Action<bool> done)
        {
            string nickname = _nickname.Trim();
            if (nickname.Length == 0)
            {
                ActionHelper.CallAction(done, false);
                return;
            }

            ServerData.Instance.SendNewRequest(SetServerDataKey.Nickname, nickname, (response) =>
            {
                bool accepted = response.ScriptData.GetBoolean("ChangeStatus") == true;
                if (accepted)
                {
                    PlayerData.Instance.SetName(nickname);
                }
                ActionHelper.CallAction(done, accepted);
            });
        }

        /// <summary>
        /// Done button of the profile's change-name window (this object); it closes once the name
        /// is taken.
        /// </summary>
        private void PressDone()
        {
            ChangeName((accepted) =>
            {
                if (accepted)
                {
                    gameObject.SetActive(false);
                }
            });
        }
    }
}
