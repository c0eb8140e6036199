/*
 * Builds a LogEventRequest with the event key fixed to BuyBackgroundScreen, and wraps the response
 * as a LogEventResponse. A single chainable setter adds BackId as a string.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogEventRequest_BuyBackgroundScreen : GSTypedRequest<LogEventRequest_BuyBackgroundScreen, LogEventResponse>
	{
		public LogEventRequest_BuyBackgroundScreen() : base("LogEventRequest")
		{
			request.AddString("eventKey", "BuyBackgroundScreen");
		}
		
		/// <summary>
		/// The `as` cast gives null for a response that is not a GSData.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}
		
		public LogEventRequest_BuyBackgroundScreen Set_BackId( string value )
		{
			request.AddString("BackId", value);
			return this;
		}
	}
}
