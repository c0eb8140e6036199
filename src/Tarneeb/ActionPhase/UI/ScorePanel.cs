/*
 * Drives the bidding bar panel. Each round it resets all bars to grey and hides the trump icon.
 * While the trump is being chosen it enlarges and gilds the bar for the winning bid. During play
 * it shows the trump suit and fills bars with round scores: the local player's team from the
 * bottom in red, the opposing team from the top in blue. Which team is "mine" comes from whether
 * the red team's player list holds the local player's id.
 */
using GameSparks.Core;
using Tarneeb.ActionPhase.Data;
using Tarneeb.Constant;
using Tarneeb.Data;
using UnityEngine;

namespace Tarneeb.ActionPhase.UI
{
    public class ScorePanel : ActionPhaseBase
    {
        [SerializeField]
        private tk2dSprite Tarneeb;

        [SerializeField]
        private tk2dSlicedSprite[] Panel;

        private int CurrentTopScore;

        private int CurrentBottomScore;

        protected override void MyStart()
        {
            // Starting with the reset state lets NewData fill the panel from whatever the current
            // challenge holds.
            this.NewRound();
        }

        protected override void NewRound()
        {
            foreach (var item in this.Panel)
            {
                item.SetSprite("BiddingBarGrey");
                item.transform.localScale = Vector3.one;
            }

            this.CurrentTopScore = 0;
            this.CurrentBottomScore = 0;
            this.Tarneeb.gameObject.SetActive(false);
        }

        protected override void NewData()
        {
            GSData myTeam;
            GSData secoung;

            var gameState = this.TarneebChallengeData().GetGameState();
            var redPlayers = this.TarneebChallengeData().GetRedTeamData().GetStringList("players");

            if (redPlayers.Contains(PlayerData.Instance.GetId()))
            {
                myTeam = this.TarneebChallengeData().GetRedTeamData();
                secoung = this.TarneebChallengeData().GetBlueTeamData();
            }
            else
            {
                myTeam = this.TarneebChallengeData().GetBlueTeamData();
                secoung = this.TarneebChallengeData().GetRedTeamData();
            }

            if (gameState == Const.StateTarneeb)
            {
                // Strict comparison, so a tie in bids is drawn as the opposing team's bid.
                if (myTeam.GetInt("bid") > secoung.GetInt("bid"))
                {
                    this.NewRoundData(myTeam.GetInt("bid").Value, 0, gameState);
                }
                else
                {
                    this.NewRoundData(secoung.GetInt("bid").Value, 1, gameState);
                }
            }
            else if (gameState == Const.StateGamePlay)
            {
                // The suit sprite is set only once per round; NewRound hides the icon again.
                if (!this.Tarneeb.gameObject.activeSelf)
                {
                    this.SetTarneebData(this.TarneebChallengeData().GetTarneebSuit());
                }

                this.SetTopBar(secoung.GetInt(Const.RoundScore).Value);
                this.SetBottomBar(myTeam.GetInt(Const.RoundScore).Value);
            }
        }

        private void SetTarneebData(string tarneebSuit)
        {
            this.Tarneeb.gameObject.SetActive(true);
            this.Tarneeb.SetSprite(string.Format("{0}{1}", Const.Tarneeb, tarneebSuit));
        }

        /// <summary>
        /// The local player's team (id 0) counts from the bottom and the other team from the top.
        /// With 13 bars, a bid of 5 marks Panel[4] for my team and Panel[8] for the other.
        /// </summary>
        private void NewRoundData(int bidNumber, int id, string gameState)
        {
            if (id == 0)
            {
                this.Panel[bidNumber - 1].SetSprite("BiddingBarGold");
                this.Panel[bidNumber - 1].transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            }
            else
            {
                this.Panel[this.Panel.Length - bidNumber].SetSprite("BiddingBarGold");
                this.Panel[this.Panel.Length - bidNumber].transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            }
        }

        /// <summary>
        /// Recolours only when the score changes, and only adds blue bars; clearing them happens in
        /// NewRound. With 13 bars a score of 3 colours Panel[12], Panel[11] and Panel[10].
        /// </summary>
        private void SetTopBar(int newScore)
        {
            if (this.CurrentTopScore != newScore)
            {
                this.CurrentTopScore = newScore;
                for (var i = 1; i <= this.CurrentTopScore; i++)
                {
                    this.Panel[this.Panel.Length - i].SetSprite("BiddingBarBlue");
                }
            }
        }

        /// <summary>
        /// Same as SetTopBar but from the bottom, so a score of 3 colours Panel[0] through Panel[2]
        /// red.
        /// </summary>
        private void SetBottomBar(int newScore)
        {
            if (this.CurrentBottomScore != newScore)
            {
                this.CurrentBottomScore = newScore;
                for (var i = 1; i <= this.CurrentBottomScore; i++)
                {
                    this.Panel[i - 1].SetSprite("BiddingBarRed");
                }
            }
        }
    }
}
