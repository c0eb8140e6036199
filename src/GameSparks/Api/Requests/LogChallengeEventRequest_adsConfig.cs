/*
 * Builds a challenge event request with the event key fixed to adsConfig, and wraps the response
 * as a LogChallengeEventResponse.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_adsConfig : GSTypedRequest<LogChallengeEventRequest_adsConfig, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_adsConfig() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "adsConfig");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}
		
		/// <summary>
		/// This is the only setter, so a request of this type carries just the eventKey and, if it
		/// is set, the challenge instance id.
		/// </summary>
		public LogChallengeEventRequest_adsConfig SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}
