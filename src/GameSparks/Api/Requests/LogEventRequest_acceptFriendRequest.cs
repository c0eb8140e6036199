/*
 * Builds a LogEventRequest with the event key fixed to acceptFriendRequest, and wraps the response
 * as a LogEventResponse. A single chainable setter adds friendRequestId as a string.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogEventRequest_acceptFriendRequest : GSTypedRequest<LogEventRequest_acceptFriendRequest, LogEventResponse>
	{
		public LogEventRequest_acceptFriendRequest() : base("LogEventRequest")
		{
			request.AddString("eventKey", "acceptFriendRequest");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}
		
		/// <summary>
		/// The attribute key is the lower-case friendRequestId, exactly as passed to AddString.
		/// </summary>
		public LogEventRequest_acceptFriendRequest Set_friendRequestId( string value )
		{
			request.AddString("friendRequestId", value);
			return this;
		}
	}
}
