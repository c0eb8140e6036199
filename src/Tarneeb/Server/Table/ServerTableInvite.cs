/*
 * Sends table events to GameSparks as LogEventRequests and turns incoming script messages into
 * callbacks or an invite popup. Start sets the static Instance and subscribes MessageParser to the
 * static ScriptMessage listener, and OnDestroy unsubscribes it. An invite message leads to
 * ShowInviteWindow. There the player either opens the CreateTable page or declines through
 * AttachMeToTable with "no". Attach, leave and score messages are forwarded to the public
 * delegates, which other code subscribes to. Player and table figures come from the PlayerData and
 * GameData singletons.
 */
using GameSparks.Api.Messages;
using GameSparks.Core;
using Tarneeb.Constant;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Error;
using Tarneeb.MainMenu;
using Tarneeb.Notification;
using Tarneeb.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tarneeb.Server.Table
{
    public class ServerTableInvite : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Start, so it is null until a component's Start has run.
        /// </summary>
        public static ServerTableInvite Instance;
        private MainMenuController mm;


        /// <summary>
        /// Raised with the new score and the table id when a "newTotalScore" message arrives.
        /// </summary>
        public System.Action<int, string> newScore;
        /// <summary>
        /// Raised with the table id first and the friend id second.
        /// </summary>
        public System.Action<string, string> leftTable;

        /// <summary>
        /// Raised with the answer, friend id, friend name, table id and place, in that order.
        /// </summary>
        public myAction<string, string, string, string, int> attachedToTable;

        /// <summary>
        /// Found by tag on first read and then cached. An object tagged "MainMenuController" must
        /// exist at that point.
        /// </summary>
        private MainMenuController Mm { get { return mm ?? (mm = GameObject.FindGameObjectWithTag("MainMenuController").GetComponent<MainMenuController>()); } }

        private void Start()
        {
            Instance = gameObject.GetComponent<ServerTableInvite>();
            // Removing this subscription in OnDestroy keeps the static listener from calling into
            // a destroyed component.
            ScriptMessage.Listener += MessageParser;
        }

        private void OnDestroy()
        {
            ScriptMessage.Listener -= MessageParser;
        }

        public void GetTableData(string tableId, System.Action<GSData> nextAction)
        {
            new GameSparks.Api.Requests.LogEventRequest().SetEventKey("GetTableData")
                .SetEventAttribute("TableId", tableId).Send((response) =>
                {
                    // On an error reply nextAction is not called at all, so the caller gets no
                    // signal.
                    if (!response.HasErrors)
                    {
                        nextAction(response.ScriptData);
                    }
                });
        }

        /// <summary>
        /// nextAction gets the table id, a success flag, and the id and place passed through
        /// unchanged. That lets the caller match the reply to the seat it asked about.
        /// </summary>
        public void CreateTableOnServer(string tableId, GameTables tableKey, int totalScore, GSRequestData participants, System.Action<string, bool, string, int> nextAction, string id, int place)
        {
            new GameSparks.Api.Requests.LogEventRequest().SetEventKey("CreateTablePreparing")
                .SetEventAttribute("TableId", tableId)
                .SetEventAttribute("TableKey", tableKey.ToString())
                .SetEventAttribute("TotalScore", totalScore)
                .SetEventAttribute("Participants", participants)
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        nextAction(tableId, true, id, place);
                        Debug.Log("SERVER REQUEST SUCCESS");
                    }
                    else
                    {
                        nextAction(tableId, false, id, place);
                        Debug.Log("SERVER REQUEST ERROR:" + response.Errors);
                    }
                });
        }

        /// <summary>
        /// The owner nickname is sent so the invited player's popup can name the inviter. The
        /// result is only logged.
        /// </summary>
        public void InviteFriendToTable(string tableId, GameTables tableKey, string friendId, int place)
        {
            new GameSparks.Api.Requests.LogEventRequest().SetEventKey("InviteFriendToTable")
                .SetEventAttribute("FriendId", friendId)
                .SetEventAttribute("TableKey", tableKey.ToString())
                .SetEventAttribute("TableId", tableId)
                .SetEventAttribute("Place", place)
                .SetEventAttribute("OwnerNickname", PlayerData.Instance.GetName())
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        Debug.Log("SERVER REQUEST SUCCESS");
                    }
                    else
                    {
                        Debug.Log("SERVER REQUEST ERROR:" + response.Errors);
                    }
                });
        }

        /// <summary>
        /// Sends the local player's id as FriendId. The answer carries the reply; every decline
        /// path in this class passes "no".
        /// </summary>
        public void AttachMeToTable(string tableId, int place, string answer)
        {
            new GameSparks.Api.Requests.LogEventRequest().SetEventKey("AttachToTable")
                .SetEventAttribute("FriendId", PlayerData.Instance.GetId())
                .SetEventAttribute("Place", place)
                .SetEventAttribute("TableId", tableId)
                .SetEventAttribute("Answer", answer)
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        Debug.Log("SERVER REQUEST SUCCESS");
                    }
                    else
                    {
                        Debug.Log("SERVER REQUEST ERROR:" + response.Errors);
                    }

                });
        }

        public void LeaveTable(string tableId, System.Action nextAction = null)
        {
            new GameSparks.Api.Requests.LogEventRequest().SetEventKey("LeaveTable")
                .SetEventAttribute("FriendId", PlayerData.Instance.GetId())
                .SetEventAttribute("TableId", tableId).Send((response) =>

                {
                    // nextAction runs only when the server accepted the leave.
                    if (!response.HasErrors)
                    {
                        ActionHelper.CallAction(nextAction);
                    }
                    else
                    {
                        Debug.Log("SERVER REQUEST ERROR:" + response.Errors);
                    }
                });
        }

        public void NewTotalScore(int score, string tableId)
        {
            new GameSparks.Api.Requests.LogEventRequest().SetEventKey("newTotalScore")
                .SetEventAttribute("Score", score)
                .SetEventAttribute("TableId", tableId).Send((response) =>

                {
                    if (response.HasErrors)
                    {
                        Debug.Log("SERVER REQUEST ERROR:" + response.Errors);
                    }
                });
        }

        /// <summary>
        /// ExtCode picks the handler, and unknown codes are ignored. GetInt(...).Value throws if
        /// the message lacks that integer key.
        /// </summary>
        private void MessageParser(ScriptMessage message)
        {
            string messageKey = message.ExtCode;
            GSData data = message.Data;

            switch (messageKey)
            {
                case "inviteToTable":
                    string tableId = data.GetString("tableId");
                    // The table key arrives as a string and is turned back into a GameTables
                    // value.
                    var tableKey = EnumHelper.GetEnumFromString<GameTables>(data.GetString("tableKey"));
                    int place = data.GetInt("place").Value;
                    string ownerName = data.GetString("ownerNickname");
                    ShowInviteWindow(tableId, tableKey, place, ownerName);
                    break;
                case "attachedToTable":
                    string answer = data.GetString("answer");
                    string friendId = data.GetString("friendId");
                    string friendName = data.GetString("friendName");
                    string attachedTableId = data.GetString("tableId");
                    int attachedPlace = data.GetInt("place").Value;


                    ActionHelper.CallAction(attachedToTable, answer, friendId, friendName, attachedTableId, attachedPlace);
                    break;
                case "leaveTable":
                    string leftFriendId = data.GetString("friendId");
                    string leftTableId = data.GetString("tableId");

                    ActionHelper.CallAction(leftTable, leftTableId, leftFriendId);
                    break;
                case "newTotalScore":
                    int score = data.GetInt("newScore").Value;
                    string scoreTableId = data.GetString("tableId");

                    ActionHelper.CallAction(newScore, score, scoreTableId);
                    break;
            }
        }
        

        /// <summary>
        /// The popup appears only in the main menu scene; in any other scene the invite is declined
        /// at once. A response of 1 means accept. Accepting still declines when SelectNextWindow
        /// finds the player short of coins or swag points.
        /// </summary>
        private void ShowInviteWindow(string tableId, GameTables tableKey, int place, string tableOwnerName)
        {
            if (SceneManager.GetActiveScene().name == Const.SceneMainMenu)
            {
                var data = new InviteNotificationData();
                data.SetInviterName(tableOwnerName);
                data.SetTableCode(tableKey);
                data.SetEntreFee(GameData.Instance.GetTableEntryFee(tableKey));
                data.SetNeedSwagPoints(GameData.Instance.GetTableSwagNeed(tableKey));
                data.SetNextAction((int response) =>
                {
                    if (response == 1)
                    {
                        if (SelectNextWindow(tableKey))
                        {
                            // Opens the CreateTable page for the inviter's table and seat instead
                            // of replying right away.
                            Mm.OpenNewPage(PageType.CreateTable, tableId, tableKey, place);
                        }
                        else
                        {
                            AttachMeToTable(tableId, place, "no");
                        }
                    }
                    else
                    {
                        AttachMeToTable(tableId, place, "no");
                    }
                });
                NotifacationMeneger.Instance.ShowInviteNotification(data);
            }
            else
            {
                AttachMeToTable(tableId, place, "no");
            }
        }

        /// <summary>
        /// Checks soft currency first, then swag points, and stops at the first shortfall. It
        /// raises a local error carrying the missing amount. Example: fee 500 with 300 coins raises
        /// error 100 with 200.
        /// </summary>
        private bool SelectNextWindow(GameTables tableKey)
        {
            if (GameData.Instance.GetTableEntryFee(tableKey) > PlayerData.Instance.GetSoftCurrency())
            {
                ErrorParser.Instance.SetLocalError(100, GameData.Instance.GetTableEntryFee(tableKey) - PlayerData.Instance.GetSoftCurrency(), (errorCode, response) =>
                {
                    ErrorResponse(errorCode, response);
                });
                return false;
            }

            if (GameData.Instance.GetTableSwagNeed(tableKey) > PlayerData.Instance.GetSwagPoints())
            {
                ErrorParser.Instance.SetLocalError(102, GameData.Instance.GetTableSwagNeed(tableKey) - PlayerData.Instance.GetSwagPoints(), (errorCode, response) =>
                {
                    ErrorResponse(errorCode, response);
                });
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles the reply to the error dialog. For error 100 (coins), 1 opens the soft-currency
        /// shop and any other reply requests a rewarded video. For any other code, 1 opens
        /// Customize and other replies do nothing.
        /// </summary>
        private void ErrorResponse(int errorCode, int response)
        {
            if (errorCode != 100)
            {
                if (response == 1)
                {
                    Mm.OpenNewPage(PageType.Customize);
                }
            }
            else
            {
                if (response == 1)
                {
                    Mm.OpenNewPage(PageType.Shop, Const.ShopTypeSoft);
                }
                else
                {
                    Ads.AdsController.instance.RequestRewardedVideo(VideoAdsType.FreeCoins, null, 125);
                }
            }        
        }  
    }

}
