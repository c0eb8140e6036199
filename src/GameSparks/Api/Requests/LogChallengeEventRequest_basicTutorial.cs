/*
 * Builds a challenge event request with the event key fixed to basicTutorial, and wraps the
 * response as a LogChallengeEventResponse. Chainable setters add the challenge instance id and a
 * numeric stepId.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_basicTutorial : GSTypedRequest<LogChallengeEventRequest_basicTutorial, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_basicTutorial() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "basicTutorial");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_basicTutorial SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		
		/// <summary>
		/// stepId is added through AddNumber as a long, not as a string.
		/// </summary>
		public LogChallengeEventRequest_basicTutorial Set_stepId( long value )
		{
			request.AddNumber("stepId", value);
			return this;
		}
	}
}
