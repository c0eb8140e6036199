/*
 * Builds a challenge event request with the event key fixed to BuyBackgroundScreen, and wraps the
 * response as a LogChallengeEventResponse. Chainable setters add the challenge instance id and a
 * BackId string.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_BuyBackgroundScreen : GSTypedRequest<LogChallengeEventRequest_BuyBackgroundScreen, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_BuyBackgroundScreen() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "BuyBackgroundScreen");
		}
		
		/// <summary>
		/// A response that is not a GSData becomes null through the `as` cast before it is wrapped.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_BuyBackgroundScreen SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		
		public LogChallengeEventRequest_BuyBackgroundScreen Set_BackId( string value )
		{
			request.AddString("BackId", value);
			return this;
		}
	}
}
