// Stand-in for GameSparks.Api.Responses (GameSparks Unity SDK): typed views of the replies src
// reads, in the SDK's older nested-type style. Each property reads the SDK's JSON field name.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class LogEventResponse : GSTypedResponse { public LogEventResponse(GSData data) : base(data) { } }

    public class LogChallengeEventResponse : GSTypedResponse { public LogChallengeEventResponse(GSData data) : base(data) { } }

    public class ChatOnChallengeResponse : GSTypedResponse { public ChatOnChallengeResponse(GSData data) : base(data) { } }

    public class MatchmakingResponse : GSTypedResponse { public MatchmakingResponse(GSData data) : base(data) { } }

    public class PushRegistrationResponse : GSTypedResponse { public PushRegistrationResponse(GSData data) : base(data) { } }

    /// <summary>Read through BaseData: one entry list per leaderboard short code.</summary>
    public class LeaderboardsEntriesResponse : GSTypedResponse { public LeaderboardsEntriesResponse(GSData data) : base(data) { } }

    public class AuthenticationResponse : GSTypedResponse
    {
        /// <summary>
        /// Only DisplayName is read in this stub; the SDK's AuthenticationResponse also exposes
        /// UserId, AuthToken and NewPlayer.
        /// </summary>
        public AuthenticationResponse(GSData data) : base(data) { }
        public string DisplayName { get { return response.GetString("displayName"); } }
    }

    public class AccountDetailsResponse : GSTypedResponse
    {
        public AccountDetailsResponse(GSData data) : base(data) { }
        public string DisplayName { get { return response.GetString("displayName"); } }
        public string UserId { get { return response.GetString("userId"); } }
        public long? Currency1 { get { return response.GetLong("currency1"); } }
        public long? Currency2 { get { return response.GetLong("currency2"); } }
        public long? Currency3 { get { return response.GetLong("currency3"); } }
        public long? Currency6 { get { return response.GetLong("currency6"); } }
        public GSData ExternalIds { get { return response.GetGSData("externalIds"); } }
        public _Location Location { get { var d = response.GetGSData("location"); return d == null ? null : new _Location(d); } }

        public class _Location : GSTypedResponse
        {
            public _Location(GSData data) : base(data) { }
            public string Country { get { return response.GetString("country"); } }
        }
    }

    public class BuyVirtualGoodResponse : GSTypedResponse
    {
        public BuyVirtualGoodResponse(GSData data) : base(data) { }
        public long? Currency1Added { get { return response.GetLong("currency1Added"); } }
        public long? Currency2Added { get { return response.GetLong("currency2Added"); } }
    }

    public class GetUploadUrlResponse : GSTypedResponse
    {
        public GetUploadUrlResponse(GSData data) : base(data) { }
        public string Url { get { return response.GetString("url"); } }
    }

    public class GetUploadedResponse : GSTypedResponse
    {
        public GetUploadedResponse(GSData data) : base(data) { }
        public string Url { get { return response.GetString("url"); } }
    }

    public class LeaderboardDataResponse : GSTypedResponse
    {
        public LeaderboardDataResponse(GSData data) : base(data) { }
        public string LeaderboardShortCode { get { return response.GetString("leaderboardShortCode"); } }
        public GSEnumerable<_LeaderboardData> Data { get { return ListOf("data", d => new _LeaderboardData(d)); } }

        public class _LeaderboardData : GSTypedResponse
        {
            public _LeaderboardData(GSData data) : base(data) { }
            public long? Rank { get { return response.GetLong("rank"); } }
            public string Country { get { return response.GetString("country"); } }
            public string UserId { get { return response.GetString("userId"); } }
            public string UserName { get { return response.GetString("userName"); } }
        }
    }

    public class ListAchievementsResponse : GSTypedResponse
    {
        public ListAchievementsResponse(GSData data) : base(data) { }
        public GSEnumerable<_Achievement> Achievements { get { return ListOf("achievements", d => new _Achievement(d)); } }

        public class _Achievement : GSTypedResponse
        {
            public _Achievement(GSData data) : base(data) { }
            public string Name { get { return response.GetString("name"); } }
            public string Description { get { return response.GetString("description"); } }
            public string ShortCode { get { return response.GetString("shortCode"); } }
        }
    }

    public class ListLeaderboardsResponse : GSTypedResponse
    {
        public ListLeaderboardsResponse(GSData data) : base(data) { }
        public GSEnumerable<_Leaderboard> Leaderboards { get { return ListOf("leaderboards", d => new _Leaderboard(d)); } }

        public class _Leaderboard : GSTypedResponse
        {
            public _Leaderboard(GSData data) : base(data) { }
            public string ShortCode { get { return response.GetString("shortCode"); } }
        }
    }
}
