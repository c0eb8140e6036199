/*
 * Builds a LogEventRequest with the event key fixed to BuyPowerUp, and wraps the response as a
 * LogEventResponse. A single chainable setter adds Id as a string.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogEventRequest_BuyPowerUp : GSTypedRequest<LogEventRequest_BuyPowerUp, LogEventResponse>
	{
		public LogEventRequest_BuyPowerUp() : base("LogEventRequest")
		{
			request.AddString("eventKey", "BuyPowerUp");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}
		
		/// <summary>
		/// The method returns this, so it can be chained straight after the constructor.
		/// </summary>
		public LogEventRequest_BuyPowerUp Set_Id( string value )
		{
			request.AddString("Id", value);
			return this;
		}
	}
}
