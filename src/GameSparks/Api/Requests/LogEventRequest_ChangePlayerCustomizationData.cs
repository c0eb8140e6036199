/*
 * Builds a LogEventRequest with the event key fixed to ChangePlayerCustomizationData, and wraps
 * the response as a LogEventResponse. A single chainable setter adds NewItems.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogEventRequest_ChangePlayerCustomizationData : GSTypedRequest<LogEventRequest_ChangePlayerCustomizationData, LogEventResponse>
	{
		public LogEventRequest_ChangePlayerCustomizationData() : base("LogEventRequest")
		{
			request.AddString("eventKey", "ChangePlayerCustomizationData");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}
		
		/// <summary>
		/// The GSData is added whole through AddObject, so NewItems is sent as a nested object
		/// rather than a string.
		/// </summary>
		public LogEventRequest_ChangePlayerCustomizationData Set_NewItems( GSData value )
		{
			request.AddObject("NewItems", value);
			return this;
		}
	}
}
