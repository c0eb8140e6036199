/*
 * Shows the friend list under a toggle group, filters it by typed name and sends gifts. On enable
 * it attaches the button and text handlers, claims GiftsMethods' static callbacks and asks for the
 * available gift count. After 0.1 s it also subscribes to tab changes and to FriendsListUpdated.
 * OnDisable removes all of these and destroys the rows. CreateFriendList fills _allFriends and
 * yPosition, and FindFriends and FilterList then use them to hide, show and repack rows.
 */
using System.Collections;
using System.Collections.Generic;
using Tarneeb.Data.Friends;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Localization;
using System;
using Tarneeb.Server;
using Tarneeb.Utils;
using TMPro;
using UnityEngine;

namespace Tarneeb.MainMenu.Friends
{
    public class ShowAllFriends : MonoBehaviour
    {
        [SerializeField]
        private tk2dUIToggleButtonGroup toggleButtonGroup;
        [SerializeField]
        private GameObject content;
        [SerializeField]
        private FriendsItem Example;
        [SerializeField]
        private tk2dUIScrollableArea scrolArea;
        [SerializeField]
        private EnterTextFix friendNameInputField;
        [SerializeField]
        private tk2dButton sendAllFriendsButton;
        [SerializeField]
        private TextMeshPro giftsCounter;
        [SerializeField]
        private GameObject tarnibMassage;
        [SerializeField]
        private GameObject giftSuccessSended;

        /// <summary>
        /// The last count from the server; zero disables the send-all button.
        /// </summary>
        private int availableGifts;
        /// <summary>
        /// Example's local y, recorded on each list build. FilterList packs rows from here, so it
        /// is 0 until CreateFriendList has run once.
        /// </summary>
        private float yPosition;
        private const float scrolAreaOneContentLenght = 2.2f;
        private const float space = -2f;

        /// <summary>
        /// Maps each row object to the friend's name. It is rebuilt by CreateFriendList and read by
        /// FindFriends.
        /// </summary>
        private IDictionary<GameObject, string> _allFriends = new Dictionary<GameObject, string>();

        private void OnEnable()
        {
            Example.gameObject.SetActive(false);
            sendAllFriendsButton.ButtonDownEvent += OnSendAllFriendsButtonClick;
            friendNameInputField.TextChanged += FindFriends;
            // The message starts visible, and CreateFriendList hides it once at least one row
            // exists.
            tarnibMassage.SetActive(true);

            // Plain assignment, not +=, so only the enabled panel receives these static callbacks;
            // OnDisable lets go of them.
            GiftsMethods.OnReceivedGiftsCount = OnAvailableGiftsCountReceived;
            GiftsMethods.GiftsWasSended = () =>
            {
                giftSuccessSended.SetActive(true);
            };

            // The count arrives later through OnReceivedGiftsCount.
            GiftsMethods.GetAvailableGifts();

            CheckFriendList();
            StartCoroutine(AddListeners());
        }

        IEnumerator AddListeners()
        {
            yield return new WaitForSeconds(.1f);
            toggleButtonGroup.OnChange += CheckFriendList;
            PlayerData.Instance.FriendsListUpdated += CreateFriendList;
        }

        private void OnDisable()
        {
            GiftsMethods.GiftsWasSended = null;
            // Delegate equality compares target and method, so the callback is cleared only while
            // it still belongs to this panel.
            if (GiftsMethods.OnReceivedGiftsCount == (Action<int>)OnAvailableGiftsCountReceived)
                GiftsMethods.OnReceivedGiftsCount = null;
            PlayerData.Instance.FriendsListUpdated -= CreateFriendList;
            toggleButtonGroup.OnChange -= CheckFriendList;
            friendNameInputField.TextChanged -= FindFriends;
            sendAllFriendsButton.ButtonDownEvent -= OnSendAllFriendsButtonClick;
            tarnibMassage.SetActive(false);
            DestroyOldList();
        }

        private void DestroyOldList()
        {
            if (content.transform.childCount == 1)
                return;

            for (int i = 1; i < content.transform.childCount; i++)
                Destroy(content.transform.GetChild(i).gameObject);
        }

        private void CheckFriendList()
        {
            // Only tab index 0 shows friends; any other selected tab just clears the rows.
            if (toggleButtonGroup.SelectedIndex == 0)
                CreateFriendList(PlayerData.Instance.GetAllFriends());
            else
                DestroyOldList();
        }

        private void FindFriends(string friendName)
        {
            if (!string.IsNullOrEmpty(friendName))
            {
                var anyMatch = false;
                foreach (var pair in _allFriends)
                {
                    // The match is a prefix match that ignores case; for example, "ab" matches
                    // "ABC" but not "CAB".
                    if (!pair.Value.ToUpper().StartsWith(friendName.ToUpper()))
                    {
                        pair.Key.SetActive(false);
                    }
                    else
                    {
                        anyMatch = true;
                        tarnibMassage.SetActive(false);
                        pair.Key.SetActive(true);
                    }
                }
                // When no row matches, the message is shown with the fr20 text.
                if (!anyMatch)
                {
                    tarnibMassage.SetActive(true);
                    tarnibMassage.GetComponentInChildren<TextMeshLocalization>().SetText(TextKeys.fr20);
                }
            }
            else
            {
                // Empty text shows every row. The message is hidden only inside the loop, so with
                // no rows it keeps its current state.
                foreach (var pair in _allFriends)
                {
                    tarnibMassage.SetActive(false);
                    pair.Key.SetActive(true);
                }
            }
            // Runs after every filter change, so the remaining rows close up the gaps left by
            // hidden rows.
            FilterList();
        }

        private void FilterList()
        {
            var visibleRows = 0;
            for (int i = 1; i < content.transform.childCount; i++)
            {
                if (!content.transform.GetChild(i).gameObject.activeInHierarchy)
                    continue;
                // Visible rows are packed with the same spacing as when the list is created.
                content.transform.GetChild(i).localPosition = new Vector3(0, yPosition + (visibleRows * space), 0);
                visibleRows++;
            }
            // For example, 4 visible rows give 2.2 × 5 − 7.7 = 3.3, and 2 visible rows give −1.1.
            // Value = 0 resets the scroll.
            scrolArea.ContentLength = scrolAreaOneContentLenght * (visibleRows + 1) - 7.7000003f; //  scrol start position
            scrolArea.Value = 0;
        }

        private void CreateFriendList(IDictionary<string, FriendData> dict)
        {
            DestroyOldList();
            _allFriends.Clear();
            yPosition = Example.transform.localPosition.y;
            var xPosition = Example.transform.localPosition.x;
            var zPosition = Example.transform.localPosition.z;
            // This is the same length rule as the request panel; FilterList later replaces it with
            // its own formula.
            scrolArea.ContentLength = scrolAreaOneContentLenght * (dict.Count - 3);
            var i = 0;

            foreach (var friend in dict.Values)
            {
                GameObject item = Instantiate(Example.gameObject);
                item.transform.parent = content.transform;
                item.transform.localPosition = new Vector3(xPosition, yPosition + (i * space), zPosition);
                item.GetComponent<FriendsItem>().SetData(friend.GetId(), friend.GetOnlineStatus(), friend.GetName(), friend.GetTrophies(), friend.GetLastLogin(), friend.GetIsFriend(), friend.GetAvatarUploadID());
                item.SetActive(true);
                // Keyed by row, so two friends with the same name each keep their row.
                _allFriends.Add(item, friend.GetName());
                i++;
            }
            // When no rows were created, the message keeps whatever state it had.
            if (i > 0)
                tarnibMassage.SetActive(false);
        }

        private void OnSendAllFriendsButtonClick(tk2dButton button)
        {
            var allFriends = PlayerData.Instance.GetAllFriends();

            int count = 0;
            int total = allFriends.Count;

            // The loop makes one SendGiftToFriend call per entry in the friends list.
            foreach (var friend in allFriends)
            {
                if (count < total)
                {
                    GiftsMethods.SendGiftToFriend(friend.Value.GetId());
                    count++;
                }
                else
                {
                    break;
                }
            }
        }

        private void OnAvailableGiftsCountReceived(int availableGiftsCount)
        {
            availableGifts = availableGiftsCount;
            // The button is disabled on a zero count and enabled again on a later one.
            if (availableGifts == 0)
                DisableSendAllButton();
            else
                EnableSendAllButton();

            // The counter text is updated only when the field is assigned; the button state above
            // is updated either way.
            if (giftsCounter != null)
            {
                giftsCounter.text = availableGifts.ToString();
            }
        }

        private void EnableSendAllButton() => sendAllFriendsButton.enabled = true;

        private void DisableSendAllButton() => sendAllFriendsButton.enabled = false;
    }
}
