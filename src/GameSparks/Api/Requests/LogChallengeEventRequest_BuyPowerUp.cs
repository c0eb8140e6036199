/*
 * Builds a challenge event request with the event key fixed to BuyPowerUp, and wraps the response
 * as a LogChallengeEventResponse. Chainable setters add the challenge instance id and an Id
 * string.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_BuyPowerUp : GSTypedRequest<LogChallengeEventRequest_BuyPowerUp, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_BuyPowerUp() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "BuyPowerUp");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_BuyPowerUp SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		
		/// <summary>
		/// The value is added as a string under the key Id, and the same instance is returned for
		/// chaining.
		/// </summary>
		public LogChallengeEventRequest_BuyPowerUp Set_Id( string value )
		{
			request.AddString("Id", value);
			return this;
		}
	}
}
