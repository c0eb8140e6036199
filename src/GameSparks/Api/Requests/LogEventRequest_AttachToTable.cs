/*
 * Builds a LogEventRequest with the event key fixed to AttachToTable, and wraps the response as a
 * LogEventResponse. Chainable setters add FriendId, TableId and Answer as strings and Place as a
 * number, in any order after construction.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogEventRequest_AttachToTable : GSTypedRequest<LogEventRequest_AttachToTable, LogEventResponse>
	{
		public LogEventRequest_AttachToTable() : base("LogEventRequest")
		{
			request.AddString("eventKey", "AttachToTable");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}
		
		public LogEventRequest_AttachToTable Set_FriendId( string value )
		{
			request.AddString("FriendId", value);
			return this;
		}
		/// <summary>
		/// Place is the only value here sent through AddNumber, as a long.
		/// </summary>
		public LogEventRequest_AttachToTable Set_Place( long value )
		{
			request.AddNumber("Place", value);
			return this;
		}
		public LogEventRequest_AttachToTable Set_TableId( string value )
		{
			request.AddString("TableId", value);
			return this;
		}
		public LogEventRequest_AttachToTable Set_Answer( string value )
		{
			request.AddString("Answer", value);
			return this;
		}
	}
}
