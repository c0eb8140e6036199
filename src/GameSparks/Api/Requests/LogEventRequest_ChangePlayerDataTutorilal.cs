/*
 * Builds a LogEventRequest with the event key fixed to ChangePlayerDataTutorilal, and wraps the
 * response as a LogEventResponse. Chainable setters add a numeric Step and Key and Tutorial
 * strings.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogEventRequest_ChangePlayerDataTutorilal : GSTypedRequest<LogEventRequest_ChangePlayerDataTutorilal, LogEventResponse>
	{
		public LogEventRequest_ChangePlayerDataTutorilal() : base("LogEventRequest")
		{
			// The literal must keep this exact spelling to match the event key it names.
			request.AddString("eventKey", "ChangePlayerDataTutorilal");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}
		
		/// <summary>
		/// Step goes through AddNumber as a long; Key and Tutorial go through AddString.
		/// </summary>
		public LogEventRequest_ChangePlayerDataTutorilal Set_Step( long value )
		{
			request.AddNumber("Step", value);
			return this;
		}
		public LogEventRequest_ChangePlayerDataTutorilal Set_Key( string value )
		{
			request.AddString("Key", value);
			return this;
		}
		public LogEventRequest_ChangePlayerDataTutorilal Set_Tutorial( string value )
		{
			request.AddString("Tutorial", value);
			return this;
		}
	}
}
