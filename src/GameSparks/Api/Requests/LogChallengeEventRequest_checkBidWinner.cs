/*
 * Builds a challenge event request with the event key fixed to checkBidWinner, and wraps the
 * response as a LogChallengeEventResponse.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_checkBidWinner : GSTypedRequest<LogChallengeEventRequest_checkBidWinner, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_checkBidWinner() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "checkBidWinner");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}
		
		/// <summary>
		/// This is the only setter; besides the fixed eventKey, the challenge instance id is the
		/// one attribute a caller can add.
		/// </summary>
		public LogChallengeEventRequest_checkBidWinner SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}
