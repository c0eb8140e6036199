/*
 * Keeps the client's picture of one running card challenge. CurrentChallengeDataParser is built
 * from the challenge-started message, seats the players relative to the local player and writes
 * them into a CurrentChallengeData through ISetChallengeData. It then listens on the static
 * ScriptMessage.Listener. For each table, round, game-end or kick message it stores the new values
 * first and only then raises the matching action, so handlers read fresh data.
 * CurrentChallengeData is mostly plain getters and setters that return whatever was last set,
 * including null lists and GSData.
 */
using System.Collections;
using System.Collections.Generic;
using GameSparks.Api.Messages;
using GameSparks.Core;
using Tarneeb.Enums;
using Tarneeb.Interface;
using UnityEngine;

namespace Tarneeb.ActionPhase.Data
{
	public class CurrentChallengeData : IGetChallengeData, ISetChallengeData
	{
		private int _topBid;
		private int _gameScore;
		private string _currentChallengeId;
		private string _currentPlayer;
		private string _gameState;
		private string _tarneebSuit;
		private string _idTopBid;
		private string _winTeam;
		private bool _myTurn;
		private bool _newHand;
		private bool _tableFull;
		private GSData _cardsOnTable;
		private GSData _allBids;
		private GSData _redTeamData;
		private GSData _blueTeamData;
		private GSData _endGameData;
		private GameTables _challangeShortCode;
		private IList<string> _possibleMoves;
		private IList<string> _cardInHand;
		private IList<int> _possibleBids;
		/// <summary>
		/// Keyed by seat number, 0 being the local player; each value is a two-item array of player
		/// id then display name, as built by the parser.
		/// </summary>
		private IDictionary<int, string[]> _usersData = new Dictionary<int, string[]>();
		private IDictionary<string, GSData> _opponentCustomizationData = new Dictionary<string, GSData>();

		/// <summary>
		/// Finds the seat of a player id by probing keys 0 up to Count-1, so it relies on seats
		/// being numbered from 0 without gaps. An id that is not seated yields a random seat from 1
		/// to 3, because the int overload of Random.Range excludes its upper bound.
		/// </summary>
		public int GetPlayerPeerId(string id)
		{
			for (int i = 0; i < _usersData.Count; i++)
			{
				if (_usersData[i][0] == id) { return i; }
			}
			return Random.Range(1, 4);
		}

		public int GetTopBid() { return _topBid; }
		public int GetGameScore() { return _gameScore; }
		public string GetCurrentChallengeID() { return _currentChallengeId; }
		public string GetPlayerName(int peerId) { return _usersData[peerId][1]; }
		public string GetPlayerId(int peerId) { return _usersData[peerId][0]; }
		public string GetCurrentPlayer() { return _currentPlayer; }
		public string GetGameState() { return _gameState; }
		public string GetTarneebSuit() { return _tarneebSuit; }
		public string GetIdTopBid() { return _idTopBid; }
		public string GetWinTeam() { return _winTeam; }
		public bool GetMyTurn() { return _myTurn; }
		public bool GetNewHand() { return _newHand; }
		public bool GetTableFull() { return _tableFull; }
		public GSData GetCardsOnTable() { return _cardsOnTable; }
		public GSData GetAllBids() { return _allBids; }
		public GSData GetRedTeamData() { return _redTeamData; }
		public GSData GetBlueTeamData() { return _blueTeamData; }
		public IList<string> GetPossibleMoves() { return _possibleMoves; }
		public IList<string> GetCardInHand() { return _cardInHand; }
		public IList<int> GetPossibleBids() { return _possibleBids; }
		public GSData GetEndGameData() { return _endGameData; }
		public GSData GetCustomizationData(string playerid) { return _opponentCustomizationData.ContainsKey(playerid) ? _opponentCustomizationData[playerid] : null; }
		public GameTables GetChallengeShortCode() { return _challangeShortCode; }
		public void SetTopBid(int topBid) { _topBid = topBid; }
		public void SetGameScore(int score) { _gameScore = score; }
		public void SetCurrentChallengeID(string currentChallengeId) { _currentChallengeId = currentChallengeId; }
		public void SetCurrentPlayer(string currentPlayer) { _currentPlayer = currentPlayer; }
		public void SetGameState(string gameState) { _gameState = gameState; }
		public void SetTarneebSuit(string tarneebSuit) { _tarneebSuit = tarneebSuit; }
		public void SetIdTopBid(string idTopBid) { _idTopBid = idTopBid; }
		public void SetWinTeam(string winTeam) { _winTeam = winTeam; }
		public void SetMyTurn(bool myTurn) { _myTurn = myTurn; }
		public void SetNewHand(bool newHand) { _newHand = newHand; }
		public void SetTableFull(bool tableFull) { _tableFull = tableFull; }
		public void SetCardsOnTable(GSData cardsOnTable) { _cardsOnTable = cardsOnTable; }
		public void SetAllBids(GSData allBids) { _allBids = allBids; }
		public void SetRedTeamData(GSData redTeamData) { _redTeamData = redTeamData; }
		public void SetBlueTeamData(GSData blueTeamData) { _blueTeamData = blueTeamData; }
		public void SetEndGameData(GSData endGameData) { _endGameData = endGameData; }
		public void SetPossibleMoves(IList<string> possibleMoves) { _possibleMoves = possibleMoves; }
		public void SetCardInHand(IList<string> cardInHand) { _cardInHand = cardInHand; }
		public void SetPossibleBids(IList<int> possibleBids) { _possibleBids = possibleBids; }
		public void SetChallengeShortCode(GameTables id) { _challangeShortCode = id; }
		public void SetUsersData(IDictionary<int, string[]> usersData) { _usersData = usersData; }
		public void SetCustomizationData(IDictionary<string, GSData> opponentCustomizationData) { _opponentCustomizationData = opponentCustomizationData; }
	}

	public class CurrentChallengeDataParser
	{
		/// <summary>
		/// Raised for a kicked message; it is static, so it is shared by every parser instance.
		/// </summary>
		public static System.Action LeaveGame;
		private IEnumerator dataUpdate;
		private ISetChallengeData challengeData;

		private IDictionary<int, string[]> playersMainData = new Dictionary<int, string[]>();
		private IDictionary<string, GSData> playersCustomizationData = new Dictionary<string, GSData>();

		/// <summary>
		/// Subscribes before filling the store; the static event keeps this instance alive and
		/// receiving messages until RemoveListener is called.
		/// </summary>
		public CurrentChallengeDataParser(ISetChallengeData currentChallengeData, ChallengeStartedMessage message)
		{
			RemoveListener();
			ScriptMessage.Listener += SetNewData;
			challengeData = currentChallengeData;
			NewChallenge(message);
		}

		public void RemoveListener()
		{
			ScriptMessage.Listener -= SetNewData;
		}

		public void NewChallenge(ChallengeStartedMessage message)
		{
			int myPosition = 0;

			var scriptData = message.ScriptData;
			var challenge = message.Challenge;
			// The server's seat order; the local player's index in it becomes seat 0. If the local
			// id is absent, myPosition stays 0 and the list order is used as is.
			IList<string> playerIds = scriptData.GetStringList("playerIds");

			for (int i = 0; i < playerIds.Count; i++)
			{
				if (playerIds[i] == Tarneeb.Data.PlayerData.Instance.GetId()) { myPosition = i; }
			}

			for (int i = 0; i < playerIds.Count; i++)
			{
				// Rotates the order so the local player lands on seat 0 and the rest follow in
				// list order, wrapping around. With four ids and the local player at index 2:
				// index 2 gives 0, 3 gives 1, 0 gives -2+4=2, and 1 gives 3.
				int seat = i - myPosition;
				if (seat < 0) { seat = playerIds.Count + seat; }

				playersMainData.Add(seat, new [] { playerIds[i], GetPlayerName(playerIds[i], challenge.Accepted) });
			}

			foreach (ChallengeStartedMessage._Challenge._PlayerDetail playerDetail in message.Challenge.Accepted)
			{
				// Only accepted players whose id has an entry under playerMetadata get
				// customization data, so GetCustomizationData returns null for the others.
				GSData customizationData = scriptData.GetGSData("playerMetadata").GetGSData(playerDetail.Id);
				if (customizationData != null) { playersCustomizationData.Add(playerDetail.Id, customizationData); }
			}

			// Value throws if scoreToWin is absent, so the challenge's script data must carry it.
			challengeData.SetGameScore(challenge.ScriptData.GetInt("scoreToWin").Value);
			challengeData.SetChallengeShortCode(Utils.EnumHelper.GetEnumFromString<GameTables>(message.Challenge.ShortCode));
			challengeData.SetUsersData(playersMainData);
			challengeData.SetCurrentChallengeID(message.Challenge.ChallengeId);
			challengeData.SetCustomizationData(playersCustomizationData);
		}

		/// <summary>
		/// Looks the display name up among the accepted players; an id not among them gets a fixed
		/// placeholder name.
		/// </summary>
		private string GetPlayerName(string id, GSEnumerable<ChallengeStartedMessage._Challenge._PlayerDetail> details)
		{
			foreach (ChallengeStartedMessage._Challenge._PlayerDetail detail in details)
			{
				if (detail.Id == id) { return detail.Name; }
			}
			return "??????".ToUpper();
		}

		private void SetNewData(ScriptMessage message)
		{
			string msgCode = message.ExtCode;
			GSData rawData = message.Data;
			switch (msgCode)
			{
				case "tableState":
					// The table state and the table-full flag are stored before NewTurn is raised
					// so its handlers see the new turn.
					ParseTableStateMessage(rawData.GetGSData("tableState"));
					CheckTableEmpty(rawData.GetGSData("params"));
					Utils.ActionHelper.CallAction(ActionPhase.Data.CurrentChallenge.Instance.NewTurn);
					break;
				case "roundFinished":
					GSData teamsData = rawData.GetGSData("teams");
					challengeData.SetRedTeamData(teamsData.GetGSData("RED"));
					challengeData.SetBlueTeamData(teamsData.GetGSData("BLUE"));
					Utils.ActionHelper.CallAction(ActionPhase.Data.CurrentChallenge.Instance.RoundFinish);
					break;
				case "gameFinished":
					GSData statisticsData = rawData.GetGSData("statistic");
					challengeData.SetWinTeam(rawData.GetString("winnerId"));
					challengeData.SetEndGameData(statisticsData);
					Utils.ActionHelper.CallAction(ActionPhase.Data.CurrentChallenge.Instance.GameFinish);
					break;
				case "kicked":
					Utils.ActionHelper.CallAction(LeaveGame);
					break;
			}
		}

		private void ParseTableStateMessage(GSData gameData)
		{
			challengeData.SetCurrentPlayer(gameData.GetString("currentPlayer"));
			challengeData.SetGameState(gameData.GetString("gameState"));
			challengeData.SetTarneebSuit(gameData.GetString("tarneebSuit"));
			challengeData.SetCardInHand(gameData.GetStringList("playerCards"));
			challengeData.SetPossibleMoves(gameData.GetStringList("possibleMoves"));
			challengeData.SetPossibleBids(gameData.GetIntList("possibleBids"));
			challengeData.SetAllBids(gameData.GetGSData("bids"));
			challengeData.SetCardsOnTable(gameData.GetGSData("cardsOnTable").GetGSData("cards"));
			challengeData.SetRedTeamData(gameData.GetGSData("teams").GetGSData("RED"));
			challengeData.SetBlueTeamData(gameData.GetGSData("teams").GetGSData("BLUE"));
			challengeData.SetMyTurn(Tarneeb.Data.PlayerData.Instance.GetId() == gameData.GetString("currentPlayer"));
			// Runs last; it works from the seats built in NewChallenge and the bids map, and sets
			// the top bid, its bidder and the new-hand flag.
			SetBidData(gameData.GetGSData("bids"));
		}

		private void CheckTableEmpty(GSData emptyTable)
		{
			// TableFull becomes true only when params is present and carries tableFull set to
			// true; a missing object or a missing flag both count as not full.
			if (emptyTable == null) { challengeData.SetTableFull(false); return; }
			if (!emptyTable.GetBoolean("tableFull").HasValue || !((bool)emptyTable.GetBoolean("tableFull")))
			{
				challengeData.SetTableFull(false);
				return;
			}
			challengeData.SetTableFull(true);
		}

		private void SetBidData(GSData data)
		{
			int topBid = 0;
			string playerIdAtBid = string.Empty;
			int nullBidsCount = 0;

			// Walks the seats in dictionary order. A seat with no bid counts toward nullBidsCount
			// and is treated as a bid of 0. Only a strictly higher bid replaces the leader, so on
			// a tie the seat reached first keeps it. Example: bids 7, 8, 8 and one missing give
			// topBid 8 for the first seat with 8, and nullBidsCount 1.
			foreach (int peerId in playersMainData.Keys)
			{
				int currentBid = 0;

				if (!data.GetInt(playersMainData[peerId][0]).HasValue) { nullBidsCount++; }
				else { currentBid = (int)data.GetInt(playersMainData[peerId][0]); }

				if (currentBid <= topBid) { continue; }

				topBid = currentBid;
				playerIdAtBid = playersMainData[peerId][0];
			}

			// A new hand is flagged only when exactly four seats have no bid. If no bid exceeds 0,
			// topBid stays 0 and the bidder id stays empty.
			challengeData.SetNewHand(nullBidsCount == 4);
			challengeData.SetTopBid(topBid);
			challengeData.SetIdTopBid(playerIdAtBid);
		}
	}
}
