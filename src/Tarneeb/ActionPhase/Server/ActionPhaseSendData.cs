/*
 * Sends the player's in-game actions (leaving, bidding, choosing the tarneeb suit, playing a card
 * and advancing a tutorial step) to the server as challenge events. Each method builds a
 * LogChallengeEventRequest with one event key and at most one attribute, tags it with the
 * challenge ID read from CurrentChallenge at send time, and handles the reply later in an
 * asynchronous callback. Only MakeTurn reports the outcome back to its caller; LeaveGame just logs
 * it.
 */
using UnityEngine;
using GameSparks.Api.Requests;
using Tarneeb.ActionPhase.Data;
using Tarneeb.Utils;

namespace Tarneeb.ActionPhase.Server
{
    public class ActionPhaseSendData
    {
        public void LeaveGame()
        {
            new LogChallengeEventRequest()
            .SetEventKey("leaveGame")
            .SetChallengeInstanceId(GetCurrentChallengeID())
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Debug.Log("APS: LeaveGame success");
                }
                else
                {
                    Debug.Log("APS: LeaveGame error");
                }
            });
        }

        public void SendBidding(int bid)
        {
            new LogChallengeEventRequest()
            .SetEventKey("makeBid")
            .SetEventAttribute("bid", bid)
            .SetChallengeInstanceId(GetCurrentChallengeID())
            .Send((response) =>
            {
                if (response.HasErrors)
                {
                }
            });
        }

        public void SendTarneeb(string tarneeb)
        {
            new LogChallengeEventRequest()
            .SetEventKey("selectTarneeb")
            .SetEventAttribute("tarneebSuit", tarneeb)
            .SetChallengeInstanceId(GetCurrentChallengeID())
            .Send((response) =>
            {
                if (response.HasErrors)
                {
                }
            });
        }


        /// <summary>
        /// The reply arrives later through the callback, so nextAction runs only after the request
        /// completes: with false when the server returns errors (the raw JSON reply is logged
        /// first), and with true otherwise.
        /// </summary>
        public void MakeTurn(string cardId, System.Action<bool> nextAction)
        {
            new LogChallengeEventRequest()
            .SetEventKey("makeTurn")
            .SetEventAttribute("card", cardId)
            .SetChallengeInstanceId(GetCurrentChallengeID())
            .Send((response) =>
            {
                if (response.HasErrors)
                {
                    Debug.Log(response.JSONString);
                    ActionHelper.CallAction(nextAction, false);

                }
                else
                {
                    ActionHelper.CallAction(nextAction, true);
                }
            });
        }

        public void NextTutorStep(int step)
        {
            new LogChallengeEventRequest()
            .SetEventKey("basicTutorial")
            .SetEventAttribute("stepId", step)
            .SetChallengeInstanceId(GetCurrentChallengeID())
            .Send((response) =>
            {
                if (response.HasErrors)
                {
                    Debug.Log(response.JSONString);
                }
            });
        }

        /// <summary>
        /// Read on every send rather than cached, so each event goes to whichever challenge is
        /// current at that moment.
        /// </summary>
        private string GetCurrentChallengeID() {
            return CurrentChallenge.Instance.GetChallengeData().GetCurrentChallengeID();
        }
    }
}
