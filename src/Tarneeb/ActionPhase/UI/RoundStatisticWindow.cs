/*
 * Shows a pop-up for 3 seconds at each new round with the local player's team score and the
 * opposing team score, each as the previous total with the change since then, plus the new totals.
 * It works out which team holds the local player and passes that team's data first. The previous
 * totals are kept between rounds in fields that start at zero.
 */
namespace Tarneeb.ActionPhase.UI
{
    using System.Collections;
    using System.Linq;
    using GameSparks.Core;
    using Tarneeb.ActionPhase.Data;
    using Tarneeb.Data;
    using TMPro;
    using UnityEngine;

    public class RoundStatisticWindow : ActionPhaseBase
    {
        [SerializeField]
        private TextMeshPro _currentRoundRed;

        [SerializeField]
        private TextMeshPro _currentRoundBlue;

        [SerializeField]
        private TextMeshPro _totalRed;

        [SerializeField]
        private TextMeshPro _totalBlue;

        /// <summary>
        /// Previous totals. Despite the names, this one holds the local player's team and
        /// _lastRoundBlue holds the other team.
        /// </summary>
        private int _lastRoundRed;

        private int _lastRoundBlue;

        /// <summary>
        /// Formats "previous (change)" and then stores the new totals. A move from 10 to 14 shows
        /// "10 (+4)"; a move from 14 to 9 shows "14 (-5)"; no change shows "+0". The first round
        /// compares with 0.
        /// </summary>
        private void UpdateData(GSData redData, GSData blueData)
        {
            var curRoundRed = (int)redData.GetInt("gameScore");
            var curRoundBlue = (int)blueData.GetInt("gameScore");

            var diffRed = curRoundRed - this._lastRoundRed;
            var diffBlue = curRoundBlue - this._lastRoundBlue;
            var redOper = this._lastRoundRed > curRoundRed ? diffRed.ToString() : string.Format("+{0}", Mathf.Abs(diffRed));
            var blueOper = this._lastRoundBlue > curRoundBlue ? diffBlue.ToString() : string.Format("+{0}", Mathf.Abs(diffBlue));

            this._currentRoundRed.text = string.Format("{0} ({1})", this._lastRoundRed, redOper);
            this._currentRoundBlue.text = string.Format("{0} ({1})", this._lastRoundBlue, blueOper);

            this._lastRoundRed = curRoundRed;
            this._lastRoundBlue = curRoundBlue;

            this._totalRed.text = this._lastRoundRed.ToString();
            this._totalBlue.text = this._lastRoundBlue.ToString();
        }

        protected override void NewRound()
        {
            if (TarneebChallengeData().GetRedTeamData().GetStringList("players").Contains(PlayerData.Instance.GetId()))
            {
                this.UpdateData(TarneebChallengeData().GetRedTeamData(), TarneebChallengeData().GetBlueTeamData());
            }
            else
            {
                this.UpdateData(TarneebChallengeData().GetBlueTeamData(), TarneebChallengeData().GetRedTeamData());
            }

            this.StartCoroutine(this.AutoHide());
        }

        private IEnumerator AutoHide()
        {
            // Only the first child is toggled, so this component keeps running while the panel is
            // hidden.
            this.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            yield return new WaitForSeconds(3f);
            this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
