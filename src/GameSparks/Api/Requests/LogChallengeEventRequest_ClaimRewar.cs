/*
 * Builds a challenge event request with the event key fixed to ClaimRewar, and wraps the response
 * as a LogChallengeEventResponse. Chainable setters add the challenge instance id and a Key
 * string.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_ClaimRewar : GSTypedRequest<LogChallengeEventRequest_ClaimRewar, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_ClaimRewar() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "ClaimRewar");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_ClaimRewar SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		
		/// <summary>
		/// The value is added as a string under Key, and the same instance is returned so it can
		/// follow SetChallengeInstanceId in one chain.
		/// </summary>
		public LogChallengeEventRequest_ClaimRewar Set_Key( string value )
		{
			request.AddString("Key", value);
			return this;
		}
	}
}
