/*
 * Shows a badge with the number of pending friend requests. The count is recomputed on enable and
 * on each ServerData.FriendsCount event. Each recount waits one second, counts the request entries
 * not flagged as friends, and then hides the badge or shows it with that number.
 */
using Tarneeb.Enums;
using UnityEngine;
using System.Collections;
using Tarneeb.Server;
using TMPro;
using Tarneeb.Data;

namespace Tarneeb.MainMenu
{
    public class FriendsRecievedNotifier : MonoBehaviour
    {
        [SerializeField]
        private tk2dSprite FriendsNotifier;
        [SerializeField]
        private TextMeshPro FriendsNotifierCounter;
        private int _count;

        private void OnEnable()
        {
            ServerData.Instance.FriendsCount += AddCount;
            // The first count runs on enable without waiting for the event.
            AddCount();
        }

        private void OnDisable()
        {
            ServerData.Instance.FriendsCount -= AddCount;
        }

        public void AddCount()
        {
            StartCoroutine(GetDataForShow());
        }
        IEnumerator GetDataForShow()
        {
            // The one-second wait gives the request list time to update after the event fires.
            // Each call starts its own coroutine and resets _count after its wait, so a count
            // never adds to another's.
            yield return new WaitForSeconds(1f);
            _count = 0;
            foreach (var friendRequest in PlayerData.Instance.GetAllFriendRequest())
            {
                // For example, 3 request entries with one flagged as a friend give a badge of 2.
                if (friendRequest.Value.GetIsFriend())
                    continue;
                _count++;
            }
            // A zero count hides the badge and leaves the old counter text as it was.
            if (_count == 0)
            {
                ShowCounter(false);
            }
            else
            {
                ShowCounter(true);
                UpdateCounter();
            }
        }
        public void ShowCounter(bool active)
        {
            if (FriendsNotifier != null)
            {
                FriendsNotifier.gameObject.SetActive(active);
            }
        }

        public void UpdateCounter()
        {
            if (FriendsNotifierCounter != null)
            {
                FriendsNotifierCounter.text = _count.ToString();
            }
        }
    }
}
