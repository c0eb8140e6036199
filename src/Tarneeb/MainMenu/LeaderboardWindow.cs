/*
 * Displays six leaderboards and the player's own row. Two toggle groups choose global, local or
 * friends, and total or weekly. Whenever the window is enabled or a toggle changes,
 * SelectLeaderboards works out the current key. It shows a stored board through ShowLeaderboard,
 * or requests the board from ServerData if none is stored. It also requests the player's own
 * points when none are stored for that key, passing every leaderboard code in one request.
 * Downloaded boards are saved through ISetLeaderboardData and read back through
 * IGetLeaderboardData, and both are backed by one LeaderboardsData object. Rows are clones of the
 * hidden Example object, placed under Content, and a share button posts the player's rank.
 */
using System.Collections.Generic;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Facebook;
using Tarneeb.Interface;
using Tarneeb.Server;
using GameSparks.Api.Responses;
using UnityEngine;

namespace Tarneeb.MainMenu
{
    public class LeaderboardWindow : Window
    {
        #region SerializeField

        [SerializeField]
        private tk2dUIToggleButtonGroup toggleButtonGroupBorderType;

        [SerializeField]
        private tk2dUIToggleButtonGroup toggleButtonGroupTotalWeekly;

        [SerializeField]
        private LeaderboardItem myItem;

        [SerializeField]
        private GameObject Example;

        [SerializeField]
        private GameObject Content;

        [SerializeField]
        private tk2dButton _facebookShareButton;

        [SerializeField]
        private tk2dUIScrollableArea _scroll;

        #endregion SerializeField

        private IGetLeaderboardData getLeaderboardsData;
        private ISetLeaderboardData setLeaderboardsData;
        /// <summary>
        /// Vertical step between rows in local units. It is negative so each row sits below the
        /// previous one.
        /// </summary>
        private const float Space = -0.7f;
        /// <summary>
        /// Amount added to the scroll area's length for each row.
        /// </summary>
        private const float ContentLength = 0.6f;
        private FacebookMenu _facebookMenu;

        private void OnEnable()
        {
            // The template row stays hidden; each displayed row is an activated clone of it.
            Example.SetActive(false);
            // A new LeaderboardsData is built on every enable. Both fields point at the same
            // object, so what SaveLeaderboards stores is what the Get calls read back.
            var data = new LeaderboardsData();
            getLeaderboardsData = data;
            setLeaderboardsData = data;

            // The tag lookup runs only while the field is null, so later enables reuse the
            // FacebookMenu that OnShareFacebookButtonDown shares through.
            if (_facebookMenu == null)
            {
                _facebookMenu = GameObject.FindGameObjectWithTag("MainMenuController")
                    .GetComponent<FacebookMenu>();
            }

            if (_facebookShareButton == null)
            {
                // Used when no button was assigned in the inspector: the child named "Sharing".
                _facebookShareButton = transform.FindChild("Sharing").GetComponent<tk2dButton>();
            }

            // Removed first, so a re-enable keeps one handler for the button; OnDestroy removes it.
            _facebookShareButton.ButtonDownEvent -= OnShareFacebookButtonDown;
            _facebookShareButton.ButtonDownEvent += OnShareFacebookButtonDown;

            // Loads the current board on every enable. On the first enable this runs before Start
            // has hooked the toggle groups.
            SelectLeaderboards();
        }

        #region Unity Metode

        private void Start()
        {
            // Toggle handlers are added once here rather than in OnEnable, and are removed only in
            // OnDestroy.
            toggleButtonGroupBorderType.OnChange += SelectLeaderboards;
            toggleButtonGroupTotalWeekly.OnChange += SelectLeaderboards;
        }

        private void OnDestroy()
        {
            toggleButtonGroupBorderType.OnChange -= SelectLeaderboards;
            toggleButtonGroupTotalWeekly.OnChange -= SelectLeaderboards;
            _facebookShareButton.ButtonDownEvent -= OnShareFacebookButtonDown;
        }

        #endregion Unity Metode

        #region Local Metods

        /// <summary>
        /// The friends path treats a first id of "null" as "no friends" and only clears the list;
        /// the plain path does the same for the key "none". A reply is cached under the key that
        /// asked for it, and shown only while that key is still selected.
        /// </summary>
        private void DownLoadLeaderboard(string leaderboardsSC, List<string> friendsId = null)
        {
            // Read now, before the request starts, so the callback can compare it with the
            // selection at the time the reply arrives.
            var key = GetCurrentLeaderboardKey();
            System.Action<LeaderboardDataResponse, bool> show = (response, weekly) =>
            {
                // ShowLeaderboard caches it under the current key; a reply for another tab is only cached.
                if (key == GetCurrentLeaderboardKey()) ShowLeaderboard(response, weekly);
                else setLeaderboardsData.SaveLeaderboards(response, key);
            };
            // A non-null list marks a friends request. GetFriendList always returns at least one
            // entry, so index 0 exists.
            if (friendsId != null)
            {
                // GetFriendList puts "null" at index 0 only when the player has no friends, so the
                // board is cleared without a server call.
                if (friendsId[0] == "null")
                {
                    DeleteAllItems();
                }
                else
                {
                    ServerData.Instance.GetLeaderboardsFriendsData(leaderboardsSC, friendsId, show);
                }
            }
            else
            {
                if (leaderboardsSC != "none")
                {
                    ServerData.Instance.GetLeaderboardsData(leaderboardsSC, show);
                }
                else
                {
                    DeleteAllItems();
                }
            }
        }

        private void SelectLeaderboards()
        {
            // Own points are handled first and separately from the board, so the player's row is
            // refreshed even when the board comes from the store.
            GetMyPoints();

            // Each case reads its own stored slot; a null slot means the board has not been
            // downloaded yet and triggers a request using the code GameData gives for that key.
            // The bool passed to ShowLeaderboard chooses the score field: true reads "score" and
            // false reads "SUM-score".
            switch (GetCurrentLeaderboardKey())
            {
                case LeaderboardsSC.GlobalTotal:
                    if (getLeaderboardsData.GetGlobalTotalLeaderBoards() != null)
                        ShowLeaderboard(getLeaderboardsData.GetGlobalTotalLeaderBoards(), false);
                    else
                        DownLoadLeaderboard(GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.GlobalTotal));
                    break;

                case LeaderboardsSC.GlobalWeekly:
                    if (getLeaderboardsData.GetGlobalWeeklyLeaderBoards() != null)
                        ShowLeaderboard(getLeaderboardsData.GetGlobalWeeklyLeaderBoards(), true);
                    else
                        DownLoadLeaderboard(GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.GlobalWeekly));
                    break;

                case LeaderboardsSC.LocalTotal:
                    if (getLeaderboardsData.GetLocalTotalLeaderBoards() != null)
                        ShowLeaderboard(getLeaderboardsData.GetLocalTotalLeaderBoards(), false);
                    else
                        DownLoadLeaderboard(GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.LocalTotal));
                    break;

                case LeaderboardsSC.LocalWeekly:
                    if (getLeaderboardsData.GetLocalWeeklyLeaderBoards() != null)
                        ShowLeaderboard(getLeaderboardsData.GetLocalWeeklyLeaderBoards(), true);
                    else
                        DownLoadLeaderboard(GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.LocalWeekly));
                    break;

                case LeaderboardsSC.FriendsTotal:
                    // The friends' total board passes false, so scores are read from "SUM-score".
                    if (getLeaderboardsData.GetGlobalLeaderBoardsFriends() != null)
                        ShowLeaderboard(getLeaderboardsData.GetGlobalLeaderBoardsFriends(), false);
                    else
                        DownLoadLeaderboard(GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.FriendsTotal),
                            GetFriendList());
                    break;

                case LeaderboardsSC.FriendsWeekly:
                    // The weekly friends board is stored and read through the
                    // GetLeaderBoardsFriendsLocal slot, so this pairing has to match the slot
                    // SaveLeaderboards fills for FriendsWeekly.
                    if (getLeaderboardsData.GetLeaderBoardsFriendsLocal() != null)
                        ShowLeaderboard(getLeaderboardsData.GetLeaderBoardsFriendsLocal(), true);
                    else
                        DownLoadLeaderboard(GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.FriendsWeekly),
                            GetFriendList());
                    break;
            }
        }

        /// <summary>
        /// The server is asked only when nothing is stored for the current key. The callback stores
        /// the reply and then redraws for whichever key is selected when it arrives.
        /// </summary>
        private void GetMyPoints()
        {
            if (getLeaderboardsData.GetMyLeaderboardsData(GetCurrentLeaderboardKey()) != null)
            {
                ShowMyPoints();
            }
            else
            {
                ServerData.Instance.GetMyLeaderboardsData(GameData.Instance.GetAllLeaderboards(),
                    (response) =>
                    {
                        // Logs the raw JSON reply.
                        Debug.LogFormat(">>>>> {0}", response.JSONString);
                        setLeaderboardsData.SetMyLeaderboardsPoInts(response);
                        ShowMyPoints();
                    });
            }
        }

        /// <summary>
        /// A non-zero friendsLeaderboardRang replaces the stored rank, because the rank inside a
        /// friends list differs from the stored one. Nothing is shown until the player's own
        /// points have arrived.
        /// </summary>
        private void ShowMyPoints(int friendsLeaderboardRang = 0)
        {
            var points = getLeaderboardsData.GetMyLeaderboardsData(GetCurrentLeaderboardKey());
            if (points == null) return;
            // The own row is activated only once stored points exist for the current key.
            myItem.gameObject.SetActive(true);

            // Example: a player stored at rank 42 but third among friends shows 3 when
            // ShowLeaderboard passes the friends rank, and 42 from points[1] otherwise.
            int rank;
            if (friendsLeaderboardRang != 0)
            {
                rank = friendsLeaderboardRang;
            }
            else
            {
                rank = points[1];
            }


            // points[0] is the score, and -1 marks that there is no entry; the row then shows rank
            // 0 and score 0.
            if (points[0] != -1 && points[0] != -1)
            {
                myItem.SetData(rank, PlayerData.Instance.GetName(), PlayerData.Instance.GetCountry().ToString(),
                    points[0], true);
            }
            else
            {
                myItem.SetData(0, PlayerData.Instance.GetName(), PlayerData.Instance.GetCountry().ToString(), 0,
                    true);
            }

        }

        private void ShowLeaderboard(LeaderboardDataResponse leaderboard, bool weekly)
        {
            // Saved under the key selected at call time; this is why DownLoadLeaderboard only
            // calls this method while the reply's key is still selected.
            setLeaderboardsData.SaveLeaderboards(leaderboard, GetCurrentLeaderboardKey());
            DeleteAllItems();
            // Rows are stacked from the template's local position, each 0.7 lower. Index 0 sits at
            // the template's y and index 3 at y minus 2.1.
            var _localposition_y = Example.transform.localPosition.y;
            var _localposition_x = Example.transform.localPosition.x;
            var _localposition_z = Example.transform.localPosition.z;
            var index = 0;
            // The scroll length is rebuilt from zero and grows 0.6 per row, so 10 rows give 6.0.
            _scroll.ContentLength = 0;
            foreach (var data in leaderboard.Data)
            {
                var newItem = Instantiate(Example);
                newItem.transform.parent = Content.transform;
                newItem.transform.localPosition = new Vector3(_localposition_x, _localposition_y + (index * Space),
                    _localposition_z);
                int score = 0;
                // A missing field yields null and the row shows 0; a present value is cast from
                // long to int.
                var rawScore =  data.BaseData.GetLong((weekly) ? "score" : "SUM-score");
                if(rawScore != null)
                    score = (int)rawScore;
                if (data.UserId == PlayerData.Instance.GetId() &&
                    (GetCurrentLeaderboardKey() == LeaderboardsSC.FriendsTotal
                    || GetCurrentLeaderboardKey() == LeaderboardsSC.FriendsWeekly))
                {
                    // Inside a friends board the player's own row supplies their rank, falling
                    // back to 100 when the entry has no rank, as every row does.
                    ShowMyPoints( (data.Rank.HasValue)? (int)data.Rank.Value : 100);
                }
                // The last argument flags the player's own row on every board type, not just
                // friends boards.
                newItem.GetComponent<LeaderboardItem>()
                    .SetData((data.Rank.HasValue) ? (int)data.Rank.Value : 100, data.UserName, data.Country, score, data.UserId == PlayerData.Instance.GetId());
                newItem.SetActive(true);
                index++;
                _scroll.ContentLength += ContentLength;
            }
        }

        /// <summary>
        /// Destroys every child of Content except the one at index 0, returning early when only
        /// that child is left. Destroy takes effect at the end of the frame, so childCount does not
        /// shrink while the loop runs.
        /// </summary>
        private void DeleteAllItems()
        {
            if (Content.transform.childCount == 1) return;
            for (var i = 1; i < Content.transform.childCount; i++)
            {
                Destroy(Content.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Border type index 0, 1 or 2 means global, local or friends. The second group's index 0
        /// means total and any other index means weekly. Example: indices 2 and 1 give
        /// FriendsWeekly. A border index outside 0 to 2 falls back to GlobalTotal.
        /// </summary>
        private LeaderboardsSC GetCurrentLeaderboardKey()
        {
            switch (toggleButtonGroupBorderType.SelectedIndex)
            {
                case 0:
                    return (toggleButtonGroupTotalWeekly.SelectedIndex == 0
                        ? LeaderboardsSC.GlobalTotal
                        : LeaderboardsSC.GlobalWeekly);
                case 1:
                    return (toggleButtonGroupTotalWeekly.SelectedIndex == 0
                        ? LeaderboardsSC.LocalTotal
                        : LeaderboardsSC.LocalWeekly);
                case 2:
                    return (toggleButtonGroupTotalWeekly.SelectedIndex == 0
                        ? LeaderboardsSC.FriendsTotal
                        : LeaderboardsSC.FriendsWeekly);
            }

            return LeaderboardsSC.GlobalTotal;
        }

        /// <summary>
        /// Collects every friend id from PlayerData and then appends one marker entry.
        /// </summary>
        private List<string> GetFriendList()
        {
            var list = new List<string>();
            foreach (var friend in PlayerData.Instance.GetAllFriends().Values)
            {
                list.Add(friend.GetId());
            }

            // With friends A and B the result is [A, B, own id], so the player appears on the
            // friends board. With no friends it is just ["null"], which DownLoadLeaderboard reads
            // as empty.
            list.Add((list.Count != 0) ? PlayerData.Instance.GetId() : "null");
            return list;
        }

        #region SharingFacebook

        /// <summary>
        /// Shares the rank currently shown on myItem, which is whatever ShowMyPoints last set.
        /// English text is used only for LanguagesEnums.EN; every other language gets the Arabic
        /// title and text.
        /// </summary>
        private void OnShareFacebookButtonDown(tk2dButton button)
        {
            string rankTextArabic = string.Format("{0} : ترتيبي الحالي المتصدرين", myItem.Place);
            string rankTextEnglish = string.Format("My current rank in leaderboards : {0}", myItem.Place);
            string textTitle = (LanguageManager.instance.CurrentLanguage == LanguagesEnums.EN)
                ? "Tarneeb Boss"
                : "معلّم طرنيب";
            string txtshare = (LanguageManager.instance.CurrentLanguage == LanguagesEnums.EN)
                ? rankTextEnglish
                : rankTextArabic;
            _facebookMenu.ShareAchievement(textTitle, txtshare);
        }

        #endregion SharingFacebook

        #endregion Local Metods
    }
}
