/*
 * Read side of the current challenge state, whose getters pair by name and type with the setters
 * of ISetChallengeData. Card, bid, team and end-game data come back as GameSparks GSData, lists
 * come back as IList, and the table comes back as a GameTables key.
 */
using GameSparks.Core;
using System.Collections.Generic;
using Tarneeb.Enums;

namespace Tarneeb.Interface
{
    public interface IGetChallengeData
    {
        /// <summary>
        /// Turns a string player id into an int peer id; GetPlayerName and GetPlayerId go the other
        /// way.
        /// </summary>
        int GetPlayerPeerId(string id);

        int GetTopBid();

        int GetGameScore();

        string GetCurrentChallengeID();

        string GetPlayerName(int peerID);

        string GetPlayerId(int peerID);

        string GetCurrentPlayer();

        string GetGameState();

        string GetTarneebSuit();

        string GetIdTopBid();

        string GetWinTeam();

        bool GetMyTurn();

        bool GetNewHand();

        bool GetTableFull();

        GSData GetCardsOnTable();

        GSData GetAllBids();

        GSData GetRedTeamData();

        GSData GetBlueTeamData();

        GSData GetEndGameData();

        GSData GetCustomizationData(string playerId);

        GameTables GetChallengeShortCode();

        IList<string> GetPossibleMoves();

        IList<string> GetCardInHand();

        IList<int> GetPossibleBids();
    }
}
