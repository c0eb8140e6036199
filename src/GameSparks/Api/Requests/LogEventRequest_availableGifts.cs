/*
 * Builds a LogEventRequest with the event key fixed to availableGifts and no setters, so the
 * eventKey is all it carries. The response is wrapped as a LogEventResponse, with null passed on
 * when it is not a GSData.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogEventRequest_availableGifts : GSTypedRequest<LogEventRequest_availableGifts, LogEventResponse>
	{
		public LogEventRequest_availableGifts() : base("LogEventRequest")
		{
			request.AddString("eventKey", "availableGifts");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}
		
	}
}
