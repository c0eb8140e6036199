/*
 * Updates the table's scoreboard. It starts with zeros and the target game score, refreshes both
 * team totals each round with the local player's team in the first slot, and shows the current top
 * bid whenever new data arrives.
 */
namespace Tarneeb.ActionPhase.UI
{
    using GameSparks.Core;
    using Tarneeb.ActionPhase.Data;
    using Tarneeb.Data;
    using TMPro;
    using UnityEngine;

    public class TV : ActionPhaseBase
    {
        [SerializeField]
        private TextMeshPro TargetScore;

        [SerializeField]
        private TextMeshPro ScoreRedTeam;

        [SerializeField]
        private TextMeshPro ScoreBlueTeam;

        [SerializeField]
        private TextMeshPro CurrentBid;

        protected override void MyStart()
        {
            this.ScoreRedTeam.text = 0.ToString().ToUpper();
            this.ScoreBlueTeam.text = 0.ToString().ToUpper();
            this.CurrentBid.text = 0.ToString().ToUpper();
            this.TargetScore.text = this.TarneebChallengeData().GetGameScore().ToString();
        }

        protected override void NewRound()
        {
            // The team holding the local player's id is passed first, so ScoreRedTeam shows the
            // local player's team whatever its colour.
            if (this.TarneebChallengeData().GetRedTeamData().GetStringList("players").Contains(PlayerData.Instance.GetId()))
            {
                this.UpdateData(this.TarneebChallengeData().GetRedTeamData(), this.TarneebChallengeData().GetBlueTeamData());
            }
            else
            {
                this.UpdateData(this.TarneebChallengeData().GetBlueTeamData(), this.TarneebChallengeData().GetRedTeamData());
            }
        }

        protected override void NewData()
        {
            this.ShowRoundBid(this.TarneebChallengeData().GetTopBid());
        }

        private void UpdateData(GSData redDada, GSData blueData)
        {
            // A missing team object leaves that score text unchanged.
            if (redDada != null)
            {
                this.ScoreRedTeam.text = redDada.GetInt("gameScore").ToString();
            }

            if (blueData != null)
            {
                this.ScoreBlueTeam.text = blueData.GetInt("gameScore").ToString();
            }
        }

        private void ShowRoundBid(int topBid)
        {
            // -1 means there is no bid yet; the previous bid text stays.
            if (topBid != -1)
            {
                this.CurrentBid.text = topBid.ToString();
            }
        }
    }
}
