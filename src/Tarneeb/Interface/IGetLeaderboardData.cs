/*
 * Read side of the leaderboards: one GameSparks LeaderboardDataResponse for each scope and period,
 * plus GetMyLeaderboardsData, which returns int values for the LeaderboardsSC scope passed in.
 */
using GameSparks.Api.Responses;
using Tarneeb.Enums;

namespace Tarneeb.Interface
{
    public interface IGetLeaderboardData
    {
        LeaderboardDataResponse GetGlobalTotalLeaderBoards();

        LeaderboardDataResponse GetLocalTotalLeaderBoards();

        LeaderboardDataResponse GetGlobalWeeklyLeaderBoards();

        LeaderboardDataResponse GetLocalWeeklyLeaderBoards();

        LeaderboardDataResponse GetGlobalLeaderBoardsFriends();

        LeaderboardDataResponse GetLeaderBoardsFriendsLocal();

        int[] GetMyLeaderboardsData(LeaderboardsSC sc);
    }
}
