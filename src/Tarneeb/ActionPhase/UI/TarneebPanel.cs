/*
 * Shows the trump-choice panel only while the game is in the trump state and it is the local
 * player's turn. Choosing a suit sends it to the server, re-evaluates the gold highlight of each
 * card in the hand, and hides the panel at once.
 */
using GameSparks.Core;
using System.Collections.Generic;
using Tarneeb.ActionPhase.Data;
using Tarneeb.Constant;
using UnityEngine;

namespace Tarneeb.ActionPhase.UI
{
    public class TarneebPanel : ActionPhaseBase
    {
        [SerializeField]
        private GameObject m_CardOnHend;

        protected override void NewData()
        {
            this.SetTarneebData(this.TarneebChallengeData().GetGameState(), this.TarneebChallengeData().GetMyTurn());
        }

        private void SetTarneebData(string gameState, bool myTurn)
        {
            if (gameState == Const.StateTarneeb && myTurn)
            {
                this.ChangePanelVisible(true);
            }
            else
            {
                this.ChangePanelVisible(false);
            }
        }

        private void ChangePanelVisible(bool visible)
        {
            this.gameObject.transform.GetChild(0).gameObject.SetActive(visible);
        }

        /// <summary>
        /// The hand is rechecked and the panel hidden locally without waiting for the server's
        /// reply; the next NewData sets the panel again from server state.
        /// </summary>
        private void PassTarneeb(string tarneeb)
        {
            this.TarneebServer().SendTarneeb(tarneeb);
            this.RecheckGold(tarneeb);
            this.ChangePanelVisible(false);
        }

        private void RecheckGold(string tarneeb)
        {
            IList<Card> list = this.m_CardOnHend.GetComponentsInChildren<Card>();
            foreach (Card card in list)
            {
                card.CheckGoldCard(tarneeb);
            }
        }
    }
}
