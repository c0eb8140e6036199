/*
 * Caches leaderboard responses and the player's own score and rank for each leaderboard short
 * code, and exposes them through a getter interface and a setter interface. SaveLeaderboards
 * routes each incoming response to one of six slots by comparing its short code with the codes
 * that GameData.Instance resolves, and it keeps only the first response for each slot.
 * SetMyLeaderboardsPoInts rebuilds a dictionary from short code to a two-element array of score
 * and rank, which GetMyLeaderboardsData reads; that getter returns null until the setter has run.
 */
using GameSparks.Api.Responses;
using System.Collections.Generic;
using Tarneeb.Enums;
using Tarneeb.Interface;

namespace Tarneeb.Data
{
    public class LeaderboardsData : IGetLeaderboardData, ISetLeaderboardData
    {
        #region ---- private Variables
        private int myGlobalTotalPoints = 0;
        private int myGlobalWeeklyPoints = 0;
        private int myLocalTotalPoints = 0;
        private int myLocalWeeklyPoints = 0;
        private LeaderboardDataResponse globalTotalLeaderBoards;
        private LeaderboardDataResponse localTotalLeaderBoards;
        private LeaderboardDataResponse globalWeeklyLeaderBoards;
        private LeaderboardDataResponse localWeeklyLeaderBoards;
        private LeaderboardDataResponse leaderBoardsFriendsGlobal;
        private LeaderboardDataResponse leaderBoardsFriendsLocal;
        /// <summary>
        /// Maps a leaderboard short code to {score, rank}, where -1 marks a missing value; it stays
        /// null until SetMyLeaderboardsPoInts runs.
        /// </summary>
        private IDictionary<string, int[]> myLeaderboardsPoInts;


        #endregion

        #region ---- Interface Getter
        /// <summary>
        /// Looks up the array by the short code that GameData resolves for sc; the indexer throws
        /// KeyNotFoundException if that code was never stored.
        /// </summary>
        public int[] GetMyLeaderboardsData(LeaderboardsSC sc)
        => (myLeaderboardsPoInts == null) ? null : myLeaderboardsPoInts[GameData.Instance.GetLeaderboardsSC(sc)];

        public LeaderboardDataResponse GetGlobalTotalLeaderBoards() => globalTotalLeaderBoards;
        public LeaderboardDataResponse GetLocalTotalLeaderBoards() => localTotalLeaderBoards;
        public LeaderboardDataResponse GetGlobalWeeklyLeaderBoards() => globalWeeklyLeaderBoards;
        public LeaderboardDataResponse GetLocalWeeklyLeaderBoards() => localWeeklyLeaderBoards;
        public LeaderboardDataResponse GetGlobalLeaderBoardsFriends() => leaderBoardsFriendsGlobal;
        public LeaderboardDataResponse GetLeaderBoardsFriendsLocal() => leaderBoardsFriendsLocal;
        #endregion

        #region ---- Interface Setter
        /// <summary>
        /// Each slot is filled only while it is still null, so later responses for the same board
        /// are ignored; a response whose code matches no branch is dropped.
        /// </summary>
        public void SaveLeaderboards(LeaderboardDataResponse leaderboard, LeaderboardsSC activeBoard = LeaderboardsSC.None)
        {

            // With activeBoard set to FriendsTotal, a GlobalTotal response skips this branch and
            // falls through to the remaining checks, where it is stored as the friends board only
            // if its code also equals the FriendsTotal code.
            if (leaderboard.LeaderboardShortCode == GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.GlobalTotal) && activeBoard != LeaderboardsSC.FriendsTotal)
            {
                if (GetGlobalTotalLeaderBoards() == null)
                {
                    globalTotalLeaderBoards = leaderboard;
                }
                return;
            }
            else if (leaderboard.LeaderboardShortCode == GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.LocalTotal))
            {
                if (GetLocalTotalLeaderBoards() == null)
                {
                    localTotalLeaderBoards = leaderboard;
                }
                return;
            }
            else if (leaderboard.LeaderboardShortCode == GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.GlobalWeekly) && activeBoard != LeaderboardsSC.FriendsWeekly)
            {
                if (GetGlobalWeeklyLeaderBoards() == null)
                {
                    globalWeeklyLeaderBoards = leaderboard;
                }
                return;
            }
            else if (leaderboard.LeaderboardShortCode == GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.LocalWeekly))
            {
                if (GetLocalWeeklyLeaderBoards() == null)
                {
                    localWeeklyLeaderBoards = leaderboard;
                }
                return;
            }
            else if (leaderboard.LeaderboardShortCode == GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.FriendsTotal))
            {
                if (leaderBoardsFriendsGlobal == null)
                {
                    leaderBoardsFriendsGlobal = leaderboard;
                }
                return;
            }
            else if (leaderboard.LeaderboardShortCode == GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.FriendsWeekly))
            {
                // The weekly friends board is kept in the field returned by
                // GetLeaderBoardsFriendsLocal.
                if (leaderBoardsFriendsLocal == null)
                {
                    leaderBoardsFriendsLocal = leaderboard;
                }
                return;
            }

        }

        public void SetMyLeaderboardsPoInts(LeaderboardsEntriesResponse response)
        {
            // A fresh dictionary is built on each call, so results from an earlier response do not
            // linger.
            myLeaderboardsPoInts = new Dictionary<string, int[]>();

            StoreScoreAndRank(GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.GlobalTotal), response);
            StoreScoreAndRank(GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.GlobalWeekly), response);
            StoreScoreAndRank(GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.LocalTotal), response);
            StoreScoreAndRank(GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.LocalWeekly), response);
            StoreScoreAndRank(GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.FriendsTotal), response);
            StoreScoreAndRank(GameData.Instance.GetLeaderboardsSC(LeaderboardsSC.FriendsWeekly), response);

        }
        #endregion

        #region ---- Local Function
        /// <summary>
        /// Reads the first entry of the list stored under leaderboardsSC in the response. The code
        /// "none" or an empty list gives {-1, -1}; a null list leaves the array at its default {0,
        /// 0}.
        /// </summary>
        private void StoreScoreAndRank(string leaderboardsSC, LeaderboardsEntriesResponse response)
        {
            int[] newArray = new int[2];

            if (leaderboardsSC == "none")
            {
                newArray[0] = -1;
                newArray[1] = -1;
            }
            else if(response.BaseData.GetGSDataList(leaderboardsSC) !=null && response.BaseData.GetGSDataList(leaderboardsSC).Count == 0)
            {
                newArray[0] = -1;
                newArray[1] = -1;
            }
            else if(response.BaseData.GetGSDataList(leaderboardsSC) != null)
            {
                // Weekly codes read "score" and others read "SUM-score"; for example, a code
                // containing "Weekly" whose first entry has score 120 and rank 3 stores {120, 3}.
                newArray[0] = response.BaseData.GetGSDataList(leaderboardsSC)[0].GetInt((leaderboardsSC.Contains("Weekly") ? "score" : "SUM-score")) ?? -1;
                newArray[1] = response.BaseData.GetGSDataList(leaderboardsSC)[0].GetInt("rank") ?? -1;
            }

            // If two enum values resolve to the same short code, the first stored array is kept.
            if (!myLeaderboardsPoInts.ContainsKey(leaderboardsSC))
            {
                myLeaderboardsPoInts.Add(leaderboardsSC, newArray);
            }
        }
        #endregion


    }
}
