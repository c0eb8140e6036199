/*
 * Builds a LogEventRequest with the event key fixed to adsConfig and no other attributes, and
 * wraps the response as a LogEventResponse; a response that is not a GSData reaches that wrapper
 * as null.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogEventRequest_adsConfig : GSTypedRequest<LogEventRequest_adsConfig, LogEventResponse>
	{
		public LogEventRequest_adsConfig() : base("LogEventRequest")
		{
			request.AddString("eventKey", "adsConfig");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}
		
	}
}
