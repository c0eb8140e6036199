/*
 * Builds a challenge event request with the event key fixed to ChangePlayerDataTutorilal, and
 * wraps the response as a LogChallengeEventResponse. Chainable setters add a challenge instance
 * id, a numeric Step, and Key and Tutorial strings.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_ChangePlayerDataTutorilal : GSTypedRequest<LogChallengeEventRequest_ChangePlayerDataTutorilal, LogChallengeEventResponse>
	{
		/// <summary>
		/// The eventKey string must match the event's key exactly as spelled, so the class name and
		/// this literal share the same spelling.
		/// </summary>
		public LogChallengeEventRequest_ChangePlayerDataTutorilal() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "ChangePlayerDataTutorilal");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_ChangePlayerDataTutorilal SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		
		/// <summary>
		/// Step is the only attribute added as a number (a long through AddNumber); the others go
		/// through AddString.
		/// </summary>
		public LogChallengeEventRequest_ChangePlayerDataTutorilal Set_Step( long value )
		{
			request.AddNumber("Step", value);
			return this;
		}
		public LogChallengeEventRequest_ChangePlayerDataTutorilal Set_Key( string value )
		{
			request.AddString("Key", value);
			return this;
		}
		public LogChallengeEventRequest_ChangePlayerDataTutorilal Set_Tutorial( string value )
		{
			request.AddString("Tutorial", value);
			return this;
		}
	}
}
