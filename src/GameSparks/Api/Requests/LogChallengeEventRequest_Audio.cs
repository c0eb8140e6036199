/*
 * Builds a challenge event request with the event key fixed to Audio. It carries a challenge
 * instance id, a numeric Value and a string Key, and wraps the response as a
 * LogChallengeEventResponse.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_Audio : GSTypedRequest<LogChallengeEventRequest_Audio, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_Audio() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "Audio");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_Audio SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		
		/// <summary>
		/// Value goes through AddNumber as a long, unlike Key, which goes through AddString.
		/// </summary>
		public LogChallengeEventRequest_Audio Set_Value( long value )
		{
			request.AddNumber("Value", value);
			return this;
		}
		public LogChallengeEventRequest_Audio Set_Key( string value )
		{
			request.AddString("Key", value);
			return this;
		}
	}
}
