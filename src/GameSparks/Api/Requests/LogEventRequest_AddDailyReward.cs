/*
 * Builds a plain event request (the type passed to the base is LogEventRequest) with the event key
 * fixed to AddDailyReward, and wraps the response as a LogEventResponse. There is no challenge
 * instance id setter. Chainable setters add SoftCount and HardCount as strings.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogEventRequest_AddDailyReward : GSTypedRequest<LogEventRequest_AddDailyReward, LogEventResponse>
	{
		public LogEventRequest_AddDailyReward() : base("LogEventRequest")
		{
			request.AddString("eventKey", "AddDailyReward");
		}
		
		/// <summary>
		/// A response that is not a GSData turns into null through the `as` cast before it is
		/// wrapped.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}
		
		public LogEventRequest_AddDailyReward Set_SoftCount( string value )
		{
			request.AddString("SoftCount", value);
			return this;
		}
		public LogEventRequest_AddDailyReward Set_HardCount( string value )
		{
			request.AddString("HardCount", value);
			return this;
		}
	}
}
