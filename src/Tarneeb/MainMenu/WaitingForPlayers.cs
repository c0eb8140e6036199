/*
 * A matchmaking wait screen that shows the time elapsed since it was enabled and lights one icon
 * per player. Opening subscribes to match updates and lights the first icon. Each update greys
 * every icon and relights as many as the message lists participants. Closing stops the table
 * search and unsubscribes.
 */
using System;
using Tarneeb.Server;
using GameSparks.Api.Messages;
using TMPro;
using UnityEngine;

namespace Tarneeb.MainMenu
{
    public class WaitingForPlayers : Window
    {
        #region SerializeField

        [SerializeField]
        private tk2dSprite[] PlayersIcon;

        [Space]
        [SerializeField]
        private TextMeshPro Timer;

        #endregion SerializeField

        private DateTime _time;
        private TimeSpan _seconds;

        private void OnEnable()
        {
            _time = DateTime.Now;
        }

        private void OnDestroy()
        {
            MatchUpdatedMessage.Listener -= OnMatchUpdated;
        }

        private void Update()
        {
            _seconds = DateTime.Now - _time;
            // Minutes and seconds of the elapsed time, two digits each: 75 seconds shows "01 :
            // 15". Minutes wrap back to 00 after an hour.
            Timer.text = string.Format("{0:D2} : {1:D2}", _seconds.Minutes, _seconds.Seconds);
        }

        protected override void Open()
        {
            // Removed before adding, so reopening never registers the handler twice.
            MatchUpdatedMessage.Listener -= OnMatchUpdated;
            MatchUpdatedMessage.Listener += OnMatchUpdated;
            DisableAllIcons();
            AddPlayers(1);
        }

        protected override void Close()
        {
            ServerMultiplayer.Instance.StopFindTable();
            MatchUpdatedMessage.Listener -= OnMatchUpdated;
        }

        #region Metodes

        private void OnMatchUpdated(MatchUpdatedMessage message)
        {
            var participantCount = 0;
            DisableAllIcons();
            foreach (var participant in message.Participants)
            {
                participantCount++;
            }

            AddPlayers(participantCount);
        }

        private void DisableAllIcons()
        {
            foreach (var icon in PlayersIcon)
            {
                icon.color = Color.gray;
            }
        }

        private void AddPlayers(int count)
        {
            // Lights icons starting from index 0, so count is expected to be no larger than the
            // PlayersIcon array.
            for (var i = 0; i < count; i++)
            {
                PlayersIcon[i].color = Color.white;
            }
        }

        #endregion Metodes
    }
}
