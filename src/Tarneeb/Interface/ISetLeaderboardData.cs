/*
 * Stores leaderboard responses. SaveLeaderboards sets activeBoard to None when no scope is passed.
 */
using GameSparks.Api.Responses;
using Tarneeb.Enums;

namespace Tarneeb.Interface
{
    public interface ISetLeaderboardData
    {
        void SaveLeaderboards(LeaderboardDataResponse leaderboard, LeaderboardsSC activeBoard = LeaderboardsSC.None);

        void SetMyLeaderboardsPoInts(LeaderboardsEntriesResponse response);
    }
}
