/*
 * Builds a challenge event request with the event key fixed to acceptFriendRequest, and wraps the
 * response as a LogChallengeEventResponse. Chainable setters add the challenge instance id and a
 * friendRequestId string.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_acceptFriendRequest : GSTypedRequest<LogChallengeEventRequest_acceptFriendRequest, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_acceptFriendRequest() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "acceptFriendRequest");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_acceptFriendRequest SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		
		/// <summary>
		/// The attribute key keeps its lower-case spelling, friendRequestId, exactly as passed to
		/// AddString; the setter returns this for chaining.
		/// </summary>
		public LogChallengeEventRequest_acceptFriendRequest Set_friendRequestId( string value )
		{
			request.AddString("friendRequestId", value);
			return this;
		}
	}
}
