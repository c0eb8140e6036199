// Stand-in for GameSparks.Api.Requests (GameSparks Unity SDK): the built-in requests src sends.
// Each setter only writes its field into the request data; the server stand-in answers.
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        public LogEventRequest() : base("LogEventRequest") { }
        public LogEventRequest SetEventKey(string eventKey) { request.AddString("eventKey", eventKey); return this; }
        public LogEventRequest SetEventAttribute(string key, string value) { request.AddString(key, value); return this; }
        public LogEventRequest SetEventAttribute(string key, long value) { request.AddNumber(key, value); return this; }
        public LogEventRequest SetEventAttribute(string key, GSData value) { request.AddObject(key, value); return this; }
        public LogEventRequest SetEventAttribute(string key, List<string> value) { request.AddStringList(key, value); return this; }
    }

    public class LogChallengeEventRequest : GSTypedRequest<LogChallengeEventRequest, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest() : base("LogChallengeEventRequest") { }
        public LogChallengeEventRequest SetChallengeInstanceId(string challengeInstanceId) { request.AddString("challengeInstanceId", challengeInstanceId); return this; }
        public LogChallengeEventRequest SetEventKey(string eventKey) { request.AddString("eventKey", eventKey); return this; }
        public LogChallengeEventRequest SetEventAttribute(string key, string value) { request.AddString(key, value); return this; }
        public LogChallengeEventRequest SetEventAttribute(string key, long value) { request.AddNumber(key, value); return this; }
    }

    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        /// <summary>
        /// This stub has no setters, unlike the SDK's DeviceAuthenticationRequest, which offers
        /// SetDeviceId, SetDeviceOS and others, so no device fields can be set on it here.
        /// </summary>
        public DeviceAuthenticationRequest() : base("DeviceAuthenticationRequest") { }
    }

    public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse>
    {
        public AccountDetailsRequest() : base("AccountDetailsRequest") { }
    }

    public class ChatOnChallengeRequest : GSTypedRequest<ChatOnChallengeRequest, ChatOnChallengeResponse>
    {
        public ChatOnChallengeRequest() : base("ChatOnChallengeRequest") { }
        public ChatOnChallengeRequest SetChallengeInstanceId(string challengeInstanceId) { request.AddString("challengeInstanceId", challengeInstanceId); return this; }
        public ChatOnChallengeRequest SetMessage(string message) { request.AddString("message", message); return this; }
    }

    public class GetUploadUrlRequest : GSTypedRequest<GetUploadUrlRequest, GetUploadUrlResponse>
    {
        /// <summary>
        /// There is no SetUploadData here, unlike the SDK's GetUploadUrlRequest, so no upload
        /// metadata can be attached to this request.
        /// </summary>
        public GetUploadUrlRequest() : base("GetUploadUrlRequest") { }
    }

    public class GetUploadedRequest : GSTypedRequest<GetUploadedRequest, GetUploadedResponse>
    {
        public GetUploadedRequest() : base("GetUploadedRequest") { }
        public GetUploadedRequest SetUploadId(string uploadId) { request.AddString("uploadId", uploadId); return this; }
    }

    public class GooglePlayBuyGoodsRequest : GSTypedRequest<GooglePlayBuyGoodsRequest, BuyVirtualGoodResponse>
    {
        public GooglePlayBuyGoodsRequest() : base("GooglePlayBuyGoodsRequest") { }
        public GooglePlayBuyGoodsRequest SetSignature(string signature) { request.AddString("signature", signature); return this; }
        public GooglePlayBuyGoodsRequest SetSignedData(string signedData) { request.AddString("signedData", signedData); return this; }
    }

    public class IOSBuyGoodsRequest : GSTypedRequest<IOSBuyGoodsRequest, BuyVirtualGoodResponse>
    {
        public IOSBuyGoodsRequest() : base("IOSBuyGoodsRequest") { }
        public IOSBuyGoodsRequest SetReceipt(string receipt) { request.AddString("receipt", receipt); return this; }
        public IOSBuyGoodsRequest SetSandbox(bool sandbox) { request.AddBoolean("sandbox", sandbox); return this; }
    }

    public class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataRequest, LeaderboardDataResponse>
    {
        public LeaderboardDataRequest() : base("LeaderboardDataRequest") { }
        public LeaderboardDataRequest SetEntryCount(long entryCount) { request.AddNumber("entryCount", entryCount); return this; }
        public LeaderboardDataRequest SetFriendIds(List<string> friendIds) { request.AddStringList("friendIds", friendIds); return this; }
        public LeaderboardDataRequest SetLeaderboardShortCode(string shortCode) { request.AddString("leaderboardShortCode", shortCode); return this; }
        public LeaderboardDataRequest SetSocial(bool social) { request.AddBoolean("social", social); return this; }
    }

    public class LeaderboardsEntriesRequest : GSTypedRequest<LeaderboardsEntriesRequest, LeaderboardsEntriesResponse>
    {
        public LeaderboardsEntriesRequest() : base("LeaderboardsEntriesRequest") { }
        public LeaderboardsEntriesRequest SetLeaderboards(List<string> leaderboards) { request.AddStringList("leaderboards", leaderboards); return this; }
        public LeaderboardsEntriesRequest SetPlayer(string player) { request.AddString("player", player); return this; }
    }

    public class ListAchievementsRequest : GSTypedRequest<ListAchievementsRequest, ListAchievementsResponse>
    {
        public ListAchievementsRequest() : base("ListAchievementsRequest") { }
    }

    public class ListLeaderboardsRequest : GSTypedRequest<ListLeaderboardsRequest, ListLeaderboardsResponse>
    {
        public ListLeaderboardsRequest() : base("ListLeaderboardsRequest") { }
    }

    public class MatchmakingRequest : GSTypedRequest<MatchmakingRequest, MatchmakingResponse>
    {
        public MatchmakingRequest() : base("MatchmakingRequest") { }
        public MatchmakingRequest SetAction(string action) { request.AddString("action", action); return this; }
        public MatchmakingRequest SetMatchShortCode(string matchShortCode) { request.AddString("matchShortCode", matchShortCode); return this; }
        public MatchmakingRequest SetSkill(long skill) { request.AddNumber("skill", skill); return this; }
    }

    public class PushRegistrationRequest : GSTypedRequest<PushRegistrationRequest, PushRegistrationResponse>
    {
        public PushRegistrationRequest() : base("PushRegistrationRequest") { }
        public PushRegistrationRequest SetDeviceOS(string deviceOS) { request.AddString("deviceOS", deviceOS); return this; }
        public PushRegistrationRequest SetPushId(string pushId) { request.AddString("pushId", pushId); return this; }
    }
}
