/*
 * Builds a challenge event request with the event key fixed to ChangePlayerCustomizationData, and
 * wraps the response as a LogChallengeEventResponse. Chainable setters add the challenge instance
 * id and a NewItems object.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_ChangePlayerCustomizationData : GSTypedRequest<LogChallengeEventRequest_ChangePlayerCustomizationData, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_ChangePlayerCustomizationData() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "ChangePlayerCustomizationData");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_ChangePlayerCustomizationData SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		
		/// <summary>
		/// Unlike the string setters, this one adds the whole GSData through AddObject, so NewItems
		/// is sent as a nested object.
		/// </summary>
		public LogChallengeEventRequest_ChangePlayerCustomizationData Set_NewItems( GSData value )
		{
			request.AddObject("NewItems", value);
			return this;
		}
	}
}
