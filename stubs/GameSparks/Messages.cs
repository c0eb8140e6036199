// Stand-in for GameSparks.Api.Messages (GameSparks Unity SDK): the pushed messages src listens
// to. Each has a static Listener field that the server stand-in's Push raises.
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    /// <summary>Base of the pushed messages.</summary>
    public class GSMessage : GSTypedResponse { public GSMessage(GSData data) : base(data) { } }

    public class ScriptMessage : GSMessage
    {
        public static System.Action<ScriptMessage> Listener;
        public ScriptMessage(GSData data) : base(data) { }
        public string ExtCode { get { return response.GetString("extCode"); } }
        public GSData Data { get { return response.GetGSData("data"); } }
    }

    public class ChallengeStartedMessage : GSMessage
    {
        public static System.Action<ChallengeStartedMessage> Listener;
        public ChallengeStartedMessage(GSData data) : base(data) { }
        public _Challenge Challenge { get { return _Challenge.Of(response); } }

        public class _Challenge : GSTypedResponse
        {
            public _Challenge(GSData data) : base(data) { }
            public string ShortCode { get { return response.GetString("shortCode"); } }
            public string ChallengeId { get { return response.GetString("challengeId"); } }
            public GSEnumerable<_PlayerDetail> Accepted { get { return ListOf("accepted", d => new _PlayerDetail(d)); } }

            internal static _Challenge Of(GSData message)
            {
                var d = message.GetGSData("challenge");
                return d == null ? null : new _Challenge(d);
            }

            public class _PlayerDetail : GSTypedResponse
            {
                public _PlayerDetail(GSData data) : base(data) { }
                public string Id { get { return response.GetString("id"); } }
                public string Name { get { return response.GetString("name"); } }
            }
        }
    }

    public class ChallengeDrawnMessage : GSMessage
    {
        public static System.Action<ChallengeDrawnMessage> Listener;
        public ChallengeDrawnMessage(GSData data) : base(data) { }
        public ChallengeStartedMessage._Challenge Challenge { get { return ChallengeStartedMessage._Challenge.Of(response); } }
    }

    public class ChallengeChatMessage : GSMessage
    {
        public static System.Action<ChallengeChatMessage> Listener;
        public ChallengeChatMessage(GSData data) : base(data) { }
        public string Message { get { return response.GetString("message"); } }
    }

    public class MatchFoundMessage : GSMessage
    {
        public static System.Action<MatchFoundMessage> Listener;
        /// <summary>
        /// This stub has no typed accessors, unlike the SDK's MatchFoundMessage, which exposes the
        /// match id and the participants.
        /// </summary>
        public MatchFoundMessage(GSData data) : base(data) { }
    }

    public class MatchNotFoundMessage : GSMessage
    {
        public static System.Action<MatchNotFoundMessage> Listener;
        public MatchNotFoundMessage(GSData data) : base(data) { }
    }

    public class MatchUpdatedMessage : GSMessage
    {
        public static System.Action<MatchUpdatedMessage> Listener;
        public MatchUpdatedMessage(GSData data) : base(data) { }
        public GSEnumerable<_Participant> Participants { get { return ListOf("participants", d => new _Participant(d)); } }

        /// <summary>
        /// This stub's participant exposes no fields, unlike the SDK's _Participant, which has
        /// typed accessors such as Id and DisplayName.
        /// </summary>
        public class _Participant : GSTypedResponse { public _Participant(GSData data) : base(data) { } }
    }

    /// <summary>Read through BaseData ("uploadId").</summary>
    public class UploadCompleteMessage : GSMessage
    {
        public static System.Action<UploadCompleteMessage> Listener;
        public UploadCompleteMessage(GSData data) : base(data) { }
    }
}
