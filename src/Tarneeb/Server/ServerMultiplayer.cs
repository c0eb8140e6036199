using System;

using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

using Tarneeb.ActionPhase.Data;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.MainMenu;
using Tarneeb.Utils;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tarneeb.Server
{
    public class ServerMultiplayer
    {
        private static ServerMultiplayer _instance;

        /// <summary>
        /// None means no matchmaking request is currently confirmed.
        /// </summary>
        private GameTables CurrentTable = GameTables.None;


        #region Propperties

        public static ServerMultiplayer Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ServerMultiplayer();
                }
                return _instance;
            }
        }

        #endregion


        #region Create/FindTable

        public void CreateTable(string tableId)
        {

            FollowChallengeStartedMessage();
            new LogEventRequest()
                .SetEventKey("CreateTable")
                .SetEventAttribute("TableId", tableId)
                .Send((response) =>
                {
                    // Runs on every response, including errors.
                    GameData.Instance.SetCurrenTable(GameTables.None);
                    if (response.HasErrors)
                    {
                        Debug.LogError("GSM| MatchMaking Error \n" + response.Errors.JSON);
                    }
                });
        }

        public void CreateTututorTable()
        {
            FollowChallengeStartedMessage();
            new LogEventRequest()
                .SetEventKey("CreateTable")
                .SetEventAttribute("TableId", "basicTutorial")
                .Send((response) =>
                {
                    if (response.HasErrors)
                    {
                        Debug.LogError("GSM| MatchMaking Error \n" + response.Errors.JSON);
                    }
                });
        }

        /// <summary>
        /// Creates a matching session request
        ///  and adds the session listener to the list of listeners
        /// </summary>
        /// <param name="TableID"> The table type to be founded</param>
        public void FindTable(GameTables TableID, Action<bool> nextAction)
        {
            // Subscribe before sending the request so a fast challenge start is not missed.
            FollowChallengeStartedMessage();
            StartListenMatch();
            new MatchmakingRequest()
                .SetMatchShortCode(TableID.ToString())
                .SetSkill(0) // optional if you just want to use number of players
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        ActionHelper.CallAction(nextAction, true);
                        // CurrentTable is set only on success. After a failed search it keeps its
                        // previous value, which StopFindTable then cancels.
                        CurrentTable = TableID; // set the current table
                    }
                    else
                    {
                        ActionHelper.CallAction(nextAction, false);
                        Debug.LogError("GSM| MatchMaking Error \n" + response.Errors.JSON);
                    }
                });
        }

        /// <summary>
        /// send the cancellation request of the current table
        /// </summary>
        public void StopFindTable()
        {
            // Listeners are detached before the cancel is sent, so a match starting while the
            // cancel is in flight charges nothing and loads no scene.
            StopListenChallengeStartedMessage();
            StopListenMatch();
            new MatchmakingRequest()
                .SetMatchShortCode(CurrentTable.ToString())
                .SetAction("cancel") // this will cancel your request for the ongoing match
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        // Cleared only when the server confirms the cancel.
                        CurrentTable = GameTables.None; // set the current table to none
                    }
                    else
                    {
                        Debug.LogError("GSM| MatchMaking Error \n" + response.Errors.JSON);
                    }
                });
        }


        private void MatchNoFounded(MatchNotFoundMessage messege)
        {
            // Found and not-found are handled the same way: record the table, then stop listening.
            GameData.Instance.SetCurrenTable(CurrentTable);

            StopListenMatch();
        }

        private void MatchFounded(MatchFoundMessage messege)
        {
            GameData.Instance.SetCurrenTable(CurrentTable);
            StopListenMatch();
        }

        #endregion


        #region ChallengeMessageListener

        /// <summary>
        /// The listener is removed before the fee is charged, so only the first non-friend
        /// challenge start is billed and loaded.
        /// </summary>
        private void ChallengeWasStarted(ChallengeStartedMessage message)
        {
            // Friend-request challenges are ignored and the listener stays attached, so no fee is
            // charged and no scene is loaded for them.
            if (message.Challenge.ShortCode == "friendRequest")
            {
                return;
            }
            // we don't need this listener anymore so remove it !
            StopListenChallengeStartedMessage();

            // remove some soft coins for an entry fee for the current table
            PlayerData.Instance.ChangeSoftCurrency(-GameData.Instance.GetTableEntryFee(message.Challenge.ShortCode.GetEnumFromString<GameTables>()));

            // create a new instance of the challenge class for the remainnig balayer
            CurrentChallenge.Instance.CreateChallenge(message);

            // prevent device sleep during the match
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // display loading , switch to the active phase scene
            GameObject.FindGameObjectWithTag("MainMenuController").GetComponent<MainMenuController>().ShowLoading();
            SceneManager.LoadScene("ActivePhase");
        }

        /// <summary>
        /// add the . ChallengeWasStarted listener to the list of listeners
        /// </summary>
        public void FollowChallengeStartedMessage()
        {
            // Unsubscribing first keeps the handler attached at most once, since removing an
            // absent handler does nothing. A doubled handler would charge the entry fee twice for
            // one match.
            StopListenChallengeStartedMessage();
            ChallengeStartedMessage.Listener += ChallengeWasStarted;
        }
        public void StopListenChallengeStartedMessage()
        {
            ChallengeStartedMessage.Listener -= ChallengeWasStarted;
        }

        #endregion

        private void StartListenMatch()
        {
            // Unsubscribe before subscribing so repeated searches never stack duplicate match
            // handlers.
            StopListenMatch();
            MatchFoundMessage.Listener += MatchFounded;
            MatchNotFoundMessage.Listener += MatchNoFounded;
        }
        private void StopListenMatch()
        {
            MatchFoundMessage.Listener -= MatchFounded;
            MatchNotFoundMessage.Listener -= MatchNoFounded;
        }
    }
}
