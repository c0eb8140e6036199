/*
 * Write side of the current challenge state, matching the IGetChallengeData getters by name and
 * type. Players are not looked up one at a time here; they are supplied in bulk through two
 * dictionaries, and no setter exists for single peer ids.
 */
using GameSparks.Core;
using System.Collections.Generic;
using Tarneeb.Enums;

namespace Tarneeb.Interface
{
    public interface ISetChallengeData
    {
        void SetTopBid(int topBid);

        void SetGameScore(int score);

        void SetCurrentChallengeID(string currentChallengeID);

        void SetCurrentPlayer(string currentPlayer);

        void SetGameState(string gameState);

        void SetTarneebSuit(string tarneebSuit);

        void SetIdTopBid(string idTopBid);

        void SetWinTeam(string winTeam);

        void SetMyTurn(bool myTurn);

        void SetNewHand(bool newhand);

        void SetTableFull(bool tableFull);

        void SetCardsOnTable(GSData cardsOnTable);

        void SetAllBids(GSData allBids);

        void SetRedTeamData(GSData redTeamData);

        void SetBlueTeamData(GSData blueTeamData);

        void SetEndGameData(GSData endGameData);

        void SetPossibleMoves(IList<string> possibleMoves);

        void SetCardInHand(IList<string> cardInHand);

        void SetPossibleBids(IList<int> possibleBids);

        void SetChallengeShortCode(GameTables id);

        /// <summary>
        /// Keyed by int, the same type as the peer ids that GetPlayerName and GetPlayerId take on
        /// the read side.
        /// </summary>
        void SetUsersData(IDictionary<int, string[]> usersData);

        /// <summary>
        /// Keyed by string, the same key type that GetCustomizationData(string playerId) reads
        /// with.
        /// </summary>
        void SetCustomizationData(IDictionary<string, GSData> usersData);
    }
}
