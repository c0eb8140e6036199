/*
 * Builds a LogEventRequest with the event key fixed to consumeGift, and wraps the response as a
 * LogEventResponse. Chainable setters add a giftId string and a numeric watchedVideo.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogEventRequest_consumeGift : GSTypedRequest<LogEventRequest_consumeGift, LogEventResponse>
	{
		public LogEventRequest_consumeGift() : base("LogEventRequest")
		{
			request.AddString("eventKey", "consumeGift");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}
		
		public LogEventRequest_consumeGift Set_giftId( string value )
		{
			request.AddString("giftId", value);
			return this;
		}
		/// <summary>
		/// watchedVideo goes through AddNumber as a long, while giftId goes through AddString.
		/// </summary>
		public LogEventRequest_consumeGift Set_watchedVideo( long value )
		{
			request.AddNumber("watchedVideo", value);
			return this;
		}
	}
}
