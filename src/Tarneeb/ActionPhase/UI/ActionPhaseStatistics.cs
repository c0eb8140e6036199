/*
 * Shows the end-of-game window. It subscribes to CurrentChallenge.GameFinish in Start and
 * unsubscribes in OnDestroy. On finish it reads the local player's entry from the end-game data
 * and passes its xp, points, soft and status to the window.
 */
using GameSparks.Core;
using Tarneeb.Data;
using UnityEngine;

namespace Tarneeb.ActionPhase.UI
{
	public class ActionPhaseStatistics : MonoBehaviour
	{
		[SerializeField] 
		private WinLoseStatistics StatisticsWindow;

		private string WinTeam;
		private GSData EndGameData;

		private void Start()
		{
			Data.CurrentChallenge.Instance.GameFinish += ShowEndGameData;
		}

		private void OnDestroy()
		{
			Data.CurrentChallenge.Instance.GameFinish -= ShowEndGameData;
		}

		private void ShowEndGameData()
		{
			WinTeam = Data.CurrentChallenge.Instance.GetChallengeData().GetWinTeam();
			EndGameData = Data.CurrentChallenge.Instance.GetChallengeData().GetEndGameData().GetGSData(PlayerData.Instance.GetId());
			StatisticsWindow.ShowMe(EndGameData.GetInt("xp").ToString(), EndGameData.GetInt("points").ToString(), EndGameData.GetInt("soft").ToString(), EndGameData.GetString("status"));
		}
	}
}
