/*
 * Builds a challenge event request with the event key fixed to availableGifts, and wraps the
 * response as a LogChallengeEventResponse.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_availableGifts : GSTypedRequest<LogChallengeEventRequest_availableGifts, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_availableGifts() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "availableGifts");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}
		
		/// <summary>
		/// This is the only setter, so apart from the fixed eventKey the request carries nothing
		/// but the challenge instance id, if it is given.
		/// </summary>
		public LogChallengeEventRequest_availableGifts SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}
