/*
 * Lists incoming friend requests and lets the player search for another player by name. Each list
 * is built by cloning the hidden Example row under content. Every rebuild first destroys all
 * children of content except the first. Searching asks the server for one player, and CreatePlayer
 * turns a hit into a one-row list. AcceptAll walks the rows and accepts each one. The list also
 * rebuilds whenever player data raises FriendsRequestListUpdated, from 0.1 s after enable until
 * disable.
 */
using System.Collections;
using System.Collections.Generic;
using Tarneeb.Data;
using Tarneeb.Data.Friends;
using Tarneeb.Enums;
using Tarneeb.Server;
using Tarneeb.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.PlayerLoop;

namespace Tarneeb.MainMenu.Friends
{
    public class FriendsRequest : MonoBehaviour
    {
        [SerializeField]
        private GameObject content;
        [SerializeField]
        private FriendsItem Example;
        [SerializeField]
        private EnterTextFix findFriendsButton;
        [SerializeField]
        private tk2dUIScrollableArea scrolArea;
        [SerializeField]
        private TextMeshPro requestCounter;
        [SerializeField]
        private GameObject messageUndefined;
        [SerializeField]
        private GameObject messageEmpty;

        /// <summary>
        /// The counter shows this limit minus the current friend count; for example, 37 friends
        /// gives "63".
        /// </summary>
        private const int maxFriend = 100;
        /// <summary>
        /// Scroll length per row, and the vertical step between rows in local units.
        /// </summary>
        private const float scrolAreaOneContentLenght = 2.2f;
        private const float space = -2f;

        private void OnEnable()
        {
            messageUndefined.SetActive(false);
            messageEmpty.SetActive(false);
            if (PlayerData.Instance.GetAllFriendRequest().Count == 0)
                messageEmpty.SetActive(true);
            Example.gameObject.SetActive(false);
            CreateFriendRequestList(PlayerData.Instance.GetAllFriendRequest());
            StartCoroutine(AddListeners());
        }

        IEnumerator AddListeners()
        {
            yield return new WaitForSeconds(.1f);
            PlayerData.Instance.FriendsRequestListUpdated += CreateFriendRequestList;
        }

        private void OnDisable()
        {
            messageUndefined.SetActive(false);
            messageEmpty.SetActive(false);
            PlayerData.Instance.FriendsRequestListUpdated -= CreateFriendRequestList;
            DestroyOldList();
        }

        private void DestroyOldList()
        {
            // Destroy only takes effect at the end of the frame, so childCount does not shrink
            // during the loop and every index stays valid.
            if (content.transform.childCount == 1)
                return;
            for (int i = 1; i < content.transform.childCount; i++)
                Destroy(content.transform.GetChild(i).gameObject);
        }

        private void CreateFriendRequestList(IDictionary<string, Tarneeb.Data.Friends.FriendData> dict)
        {
            DestroyOldList();
            var yPosition = Example.transform.localPosition.y;
            var xPosition = Example.transform.localPosition.x;
            var zPosition = Example.transform.localPosition.z;
            // For example, 5 requests give 2.2 × 2 = 4.4. Three requests give 0, and one request
            // gives -4.4.
            scrolArea.ContentLength = scrolAreaOneContentLenght * (dict.Count - 3);
            var i = 0;

            foreach (var friend in dict.Values)
            {
                GameObject item = Instantiate(Example.gameObject);
                item.transform.parent = content.transform;
                // Row i sits i × 2 units below Example; for example, the third row (i = 2) is at
                // Example's y minus 4.
                item.transform.localPosition = new Vector3(xPosition, yPosition + (i * space), zPosition);
                // GetIsFriend is passed as SetData's myRequest argument, which decides the button
                // layout in ShowMask.
                item.GetComponent<FriendsItem>().SetData(friend.GetId(), friend.GetOnlineStatus(), friend.GetName(), friend.GetTrophies(), friend.GetLastLogin(), friend.GetIsFriend(), friend.GetAvatarUploadID());
                item.SetActive(true);
                i++;
            }
            // The count comes from the friends list, not from the requests shown.
            requestCounter.text = (maxFriend - PlayerData.Instance.GetAllFriends().Count).ToString();
        }

        private void FindFriend()
        {
            // An empty search, or a search for the player's own name (ignoring case), restores the
            // request list instead of asking the server.
            if (findFriendsButton.GetText() == string.Empty ||
                findFriendsButton.GetText().ToUpper().Equals(PlayerData.Instance.GetName().ToUpper()))
            {
                CreateFriendRequestList(PlayerData.Instance.GetAllFriendRequest());
                messageEmpty.SetActive(PlayerData.Instance.GetAllFriendRequest().Count == 0);
            }

            else
            {
                DestroyOldList();
                // The old rows are cleared at once; the result arrives later in CreatePlayer.
                Server.ServerData.Instance.FindPlayers(findFriendsButton.GetText(), CreatePlayer);

            }
        }

        private void CreatePlayer(GameSparks.Api.Responses.LogEventResponse response)
        {
            // An error shows the not-found message, and BackSttring hides it again after 3 s.
            if (response.HasErrors)
            {
                messageUndefined.SetActive(true);
                messageEmpty.SetActive(false);
                StartCoroutine(BackSttring());
            }
            else
            {
                var friendsData = response.ScriptData.GetGSData("playerData");
                var id = friendsData.GetString("id");
                // A player who is already a friend adds no row, but the search text is still
                // cleared below.
                if (!PlayerData.Instance.CheckFriend(id))
                {
                    // Missing trophies, lastLogin or sex values fall back to 0, and isFriend is
                    // false.
                    var friend = new FriendData(friendsData.GetString("id"), friendsData.GetString("name"), friendsData.GetInt("trophies") ?? 0, friendsData.GetLong("lastLogin") ?? 0, false, friendsData.GetString("uploadId"), friendsData.GetInt("sex") ?? 0);
                    Tarneeb.Data.PlayerData.Instance.SetNewFriend(friend);
                    // A one-entry dictionary makes the shared list builder show only the found
                    // player.
                    var dict = new System.Collections.Generic.Dictionary<string, Tarneeb.Data.Friends.FriendData>()
                {
                    { "newFriend",friend}
                };

                    CreateFriendRequestList(dict);
                    messageUndefined.SetActive(false);
                    messageEmpty.SetActive(false);
                }
                findFriendsButton.ClearText();
            }
        }

        IEnumerator BackSttring()
        {
            yield return new WaitForSeconds(3f);
            messageUndefined.SetActive(false);
            messageEmpty.SetActive(PlayerData.Instance.GetAllFriendRequest().Count == 0);
        }

        private void AcceptAll()
        {
            int allChildrens = content.transform.childCount;
            // The count is read once before the loop, and index 0 is skipped as in DestroyOldList.
            // AcceptFriendRequest itself skips rows marked as the player's own request.
            for (int i = 1; i < allChildrens; i++)
            {
                FriendsItem friend = content.transform.GetChild(i).GetComponent<FriendsItem>();
                if (friend)
                {
                    friend.AcceptFriendRequest();
                }
            }
        }
    }
}
