/*
 * Builds a challenge event request with the event key fixed to ChangePlayerData, and wraps the
 * response as a LogChallengeEventResponse. Chainable setters add a challenge instance id and a Key
 * and a Value, all as strings.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_ChangePlayerData : GSTypedRequest<LogChallengeEventRequest_ChangePlayerData, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_ChangePlayerData() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "ChangePlayerData");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_ChangePlayerData SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		
		/// <summary>
		/// Key and Value are separate attributes. Both setters return this, so they can be chained
		/// in either order after the constructor has set the eventKey.
		/// </summary>
		public LogChallengeEventRequest_ChangePlayerData Set_Key( string value )
		{
			request.AddString("Key", value);
			return this;
		}
		public LogChallengeEventRequest_ChangePlayerData Set_Value( string value )
		{
			request.AddString("Value", value);
			return this;
		}
	}
}
