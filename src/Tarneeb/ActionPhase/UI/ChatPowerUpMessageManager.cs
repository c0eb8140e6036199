/*
 * Reacts to chat messages on the challenge and switches the panel between chat and power-ups.
 * MessageParser splits each message into bracketed parts. It sends PWUP messages to the power-up
 * animations and MESS messages to the sender's seat bubble. ShowChat and ShowPowerUp play one
 * animation forwards or backwards. ActiveNow is -1 at start, 0 for chat and 1 for power-up, and it
 * skips a repeat of the side already shown.
 */
using System.Collections.Generic;
using GameSparks.Api.Messages;
using Tarneeb.Constant;
using Tarneeb.Data;
using UnityEngine;

namespace Tarneeb.ActionPhase.UI
{
    public class ChatPowerUpMessageManager : ActionPhaseBase
    {
        [SerializeField] private PowerUpAnimController PowerUpAnim;

        [SerializeField] private PlayersChatShow[] AllPlayersChat;
        [SerializeField] private GameObject[] AllMessageObj;

        private Animation ChatPowerUp;

        private int ActiveNow;

        private IDictionary<string, GameObject> AllMessage = new Dictionary<string, GameObject>();

        protected override void MyStart()
        {
            ChallengeChatMessage.Listener += MessageParser;
            foreach (var item in AllMessageObj)
            {
                // Message objects are keyed by their name, which a MESS payload must match. Two
                // objects with the same name make Add throw.
                AllMessage.Add(item.name, item);
            }

            ChatPowerUp = GetComponent<Animation>();
            ActiveNow = -1;
        }

        protected override void MyDestroy()
        {
            ChallengeChatMessage.Listener -= MessageParser;
        }

        public void ShowChat()
        {
            if (ActiveNow == 0)
            {
                return;
            }
            ChatPowerUp[Const.AnimChatPanel].speed = 1;
            ChatPowerUp.Play(Const.AnimChatPanel);
            ActiveNow = 0;
        }

        public void ShowPowerUp()
        {
            if (ActiveNow == 1)
            {
                return;
            }
            ChatPowerUp[Const.AnimChatPanel].speed = -1;
            // Speed -1 with the time set to the clip length plays the clip in reverse from its
            // end.
            ChatPowerUp[Const.AnimChatPanel].time = ChatPowerUp[Const.AnimChatPanel].length;
            ChatPowerUp.Play(Const.AnimChatPanel);
            ActiveNow = 1;
        }

        private void MessageParser(ChallengeChatMessage message)
        {
            // Splitting on brackets leaves empty pieces between "][" and these are dropped, so
            // parts holds tag, sender, then payload items.
            var messages = message.Message.Split(new char[] { '[', ']' });

            IList<string> parts = new List<string>();
            IList<string> playersId = new List<string>();

            foreach (var item in messages)
            {
                if (item.Length > 0)
                {
                    parts.Add(item);
                }
            }
            // PWUP layout is tag, sender, then power-up id at index 2, followed by target ids from
            // index 3.
            if (parts[0] == "PWUP")
            {
                for (int i = 3; i < parts.Count; i++)
                {
                    playersId.Add(parts[i]);
                }
                foreach (var id in playersId)
                {
                    if (PlayerData.Instance.GetId() == id)
                    {
                        // The personal animation plays once for each time the local id appears
                        // among the targets.
                        PowerUpAnim.PlayAnim(parts[2]);
                    }
                }

                PowerUpAnim.PlayTableAnim(parts[2], parts[1], playersId);
            }
            else if (parts[0] == "MESS")
            {
                // The sender's peer id picks the seat. An unknown payload name makes the
                // dictionary lookup throw KeyNotFoundException.
                AllPlayersChat[TarneebChallengeData().GetPlayerPeerId(parts[1])].ShowMessage(AllMessage[parts[2]]);
            }
        }


    }
}
