/*
 * Builds a LogEventRequest with the event key fixed to Audio, and wraps the response as a
 * LogEventResponse. Chainable setters add a numeric Value and a string Key.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogEventRequest_Audio : GSTypedRequest<LogEventRequest_Audio, LogEventResponse>
	{
		public LogEventRequest_Audio() : base("LogEventRequest")
		{
			request.AddString("eventKey", "Audio");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}
		
		/// <summary>
		/// Value goes through AddNumber as a long, unlike Key.
		/// </summary>
		public LogEventRequest_Audio Set_Value( long value )
		{
			request.AddNumber("Value", value);
			return this;
		}
		public LogEventRequest_Audio Set_Key( string value )
		{
			request.AddString("Key", value);
			return this;
		}
	}
}
