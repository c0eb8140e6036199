/*
 * Builds a LogEventRequest with the event key fixed to ClaimRewar, and wraps the response as a
 * LogEventResponse. A single chainable setter adds Key as a string.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogEventRequest_ClaimRewar : GSTypedRequest<LogEventRequest_ClaimRewar, LogEventResponse>
	{
		public LogEventRequest_ClaimRewar() : base("LogEventRequest")
		{
			request.AddString("eventKey", "ClaimRewar");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}
		
		/// <summary>
		/// The setter returns this so it can follow the constructor in one expression.
		/// </summary>
		public LogEventRequest_ClaimRewar Set_Key( string value )
		{
			request.AddString("Key", value);
			return this;
		}
	}
}
