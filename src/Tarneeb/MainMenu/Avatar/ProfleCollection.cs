/*
 * Tags an avatar sprite collection with its player ID so that destroying it clears the manager's
 * stored entry for that player.
 */
using UnityEngine;

namespace Tarneeb.MainMenu.Avatar
{
    public class ProfleCollection : MonoBehaviour
    {
        [SerializeField]
        private string _playerID;

        public void Init(string playerID)
        {
            _playerID = playerID;
        }

        private void OnDestroy()
        {
            Debug.LogFormat("<color=red>Destroyed Collection: {0}</color>", name);

            ProfileAvatarManager.Instance.RemoveCollection(_playerID);
        }
    }
}
