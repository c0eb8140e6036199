/*
 * Sends chat text to the current challenge through GameSparks. SendChatMessage wraps a message id
 * as [MESS][player id][id], the layout that ChatPowerUpMessageManager parses.
 */
using System;
using GameSparks.Api.Requests;
using Tarneeb.Data;
using Tarneeb.Utils;
using UnityEngine;

namespace Tarneeb.ActionPhase.UI
{
    public class ChatPanel : ActionPhaseBase
    {
        [SerializeField] private ChatPowerUpMessageManager MessageManager;

        private void SendChatMessage(string id)
        {
            SendChallengeMessage(string.Format("[MESS][{0}][{1}]", PlayerData.Instance.GetId(), id));
        }

        public void SendChallengeMessage(string id, Action<bool> nextAction = null)
        {
            new ChatOnChallengeRequest().SetChallengeInstanceId(TarneebChallengeData().GetCurrentChallengeID()).SetMessage(id).Send((response) =>
            {
                // nextAction, if given, gets true on success and false when the response has
                // errors.
                if (!response.HasErrors)
                {
                    ActionHelper.CallAction(nextAction, true);
                }
                else
                {
                    ActionHelper.CallAction(nextAction, false);
                }
            });
        }
    }
}
