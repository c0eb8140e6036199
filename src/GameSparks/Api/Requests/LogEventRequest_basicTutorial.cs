/*
 * Builds a LogEventRequest with the event key fixed to basicTutorial, and wraps the response as a
 * LogEventResponse.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogEventRequest_basicTutorial : GSTypedRequest<LogEventRequest_basicTutorial, LogEventResponse>
	{
		public LogEventRequest_basicTutorial() : base("LogEventRequest")
		{
			request.AddString("eventKey", "basicTutorial");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}
		
		/// <summary>
		/// stepId is added through AddNumber as a long, and the setter returns this for chaining.
		/// </summary>
		public LogEventRequest_basicTutorial Set_stepId( long value )
		{
			request.AddNumber("stepId", value);
			return this;
		}
	}
}
