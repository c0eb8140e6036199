/*
 * Drives one row in the friends and friend-request lists. SetData must run first, because every
 * handler reads the _id it stores. SetData fills the labels and avatar and then calls ShowMask to
 * choose which request buttons show. The click and button handlers send profile, friend-request,
 * accept, decline and gift calls to the server and player-data singletons for that _id.
 */
using System;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Localization;
using Tarneeb.MainMenu.Avatar;
using UnityEngine;

namespace Tarneeb.MainMenu.Friends
{
    public class FriendsItem : MonoBehaviour
    {
        [SerializeField]
        private bool friendItem;
        [SerializeField]
        private MainMenuController mainMenuController;
        [SerializeField]
        private TextMeshLocalization friendsName;
        [SerializeField]
        private TextMeshLocalization friendsRank;
        [SerializeField]
        private TextMeshLocalization friendsLastLogin;
        [SerializeField]
        private GameObject button1;
        [SerializeField]
        private GameObject button2;
        [SerializeField]
        private GameObject plusIcon;
        [SerializeField]
        private GameObject comaIcon;
        [SerializeField]
        private tk2dSprite onlineIcon;
        [SerializeField]
        private ProfileAvatarUIObject friendAvatar;

        private string _id;
        private string _friendRequestId;
        /// <summary>
        /// Copied from SetData's myRequest, and AcceptFriendRequest does nothing while it is true.
        /// </summary>
        private bool _isMyRequest;

        public void SetData(string id, bool onlineStatus, string name, int rank, DateTime lastLogin, bool myRequest, string avatarUploadId)
        {
            gameObject.SetActive(true);
            _id = id;
            onlineIcon.color = onlineStatus ? Color.green : Color.red;
            friendsName.SetString(name, true);
            friendsRank.SetString(rank, false);
            // Shown as two-digit day, two-digit month and four-digit year, separated by slashes.
            friendsLastLogin.SetString(lastLogin.ToString("dd/MM/yyyy"), false);

            // ShowMask calls CheckFriend with _id, so _id has to be assigned before this call, as
            // it is above.
            ShowMask(myRequest);
            _isMyRequest = myRequest;

            friendAvatar.AvatarRequest(id);
        }

        private void ShowMask(bool myRequest)
        {
            Debug.Log(myRequest);
            Debug.Log(PlayerData.Instance.CheckFriend(_id));
            // Rows in the plain friends list and rows for players who are already friends keep the
            // prefab's button layout; only the other rows are changed.
            if (friendItem || PlayerData.Instance.CheckFriend(_id))
                return;

            Debug.Log(myRequest);
            // When true, the first button's first child shows, plusIcon is swapped for comaIcon
            // and the second button is hidden; otherwise only both buttons' first children are
            // hidden.
            if (myRequest)
            {
                button1.transform.GetChild(0).gameObject.SetActive(true);
                plusIcon.SetActive(false);
                comaIcon.SetActive(true);
                button2.transform.GetChild(0).gameObject.SetActive(false);
                button2.SetActive(false);

            }
            else
            {
                button1.transform.GetChild(0).gameObject.SetActive(false);
                button2.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        private void ClickMe()
        {
            if (_id != null)
                Server.ServerData.Instance.GetFullFriendData(_id, ShowFriendProfile);
        }

        private void TryAddFriend()
        {
            // When a request from this player already exists, adding accepts it instead of sending
            // a second request.
            if (PlayerData.Instance.CheckFriendRequest(_id) != null)
                AcceptFriendRequest();
            else
                Server.ServerData.Instance.SendFriendRequest(_id);

        }

        public void AcceptFriendRequest()
        {
            if (!_isMyRequest)
            {
                // The request id is looked up again by player id, because the row only keeps the
                // player id.
                _friendRequestId = PlayerData.Instance.CheckFriendRequest(_id);
                Server.ServerData.Instance.AcceptFriendRequest(_friendRequestId);
            }
        }

        private void TryRemoveFriend()
        {
            if (PlayerData.Instance.CheckFriendRequest(_id) != null)
                DeclineFriendRequest();
        }

        private void DeclineFriendRequest()
        {
            _friendRequestId = PlayerData.Instance.CheckFriendRequest(_id);
            // The local request entry is removed only when the server call invokes the callback,
            // and the lambda reads _friendRequestId at that moment.
            Server.ServerData.Instance.DeclineFriendRequest(_friendRequestId, () =>
            {
                PlayerData.Instance.RemoveFriendsRequest(_friendRequestId);
            });

        }

        private void ShowFriendProfile(GameSparks.Api.Responses.LogEventResponse response)
        {
            // The fetched data is stored before the profile window opens, so the window can read
            // it for _id.
            PlayerData.Instance.UpdateFriends(_id, response);
            mainMenuController.OpenNewWindow(WindowsType.FriendProfile, _id);
        }

        private void OnSendGiftButtonClick()
        {
            Server.GiftsMethods.SendGiftToFriend(_id);
        }

        public void DestroyMe() => Destroy(gameObject);
    }
}
