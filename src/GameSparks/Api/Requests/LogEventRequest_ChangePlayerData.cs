/*
 * Builds a LogEventRequest with the event key fixed to ChangePlayerData, and wraps the response as
 * a LogEventResponse. Chainable setters add Key and Value, both as strings.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogEventRequest_ChangePlayerData : GSTypedRequest<LogEventRequest_ChangePlayerData, LogEventResponse>
	{
		public LogEventRequest_ChangePlayerData() : base("LogEventRequest")
		{
			request.AddString("eventKey", "ChangePlayerData");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}
		
		/// <summary>
		/// Key and Value are independent attributes; either setter may come first, since both
		/// return this.
		/// </summary>
		public LogEventRequest_ChangePlayerData Set_Key( string value )
		{
			request.AddString("Key", value);
			return this;
		}
		public LogEventRequest_ChangePlayerData Set_Value( string value )
		{
			request.AddString("Value", value);
			return this;
		}
	}
}
