/*
 * Builds a challenge event request with the event key fixed to AttachToTable, and wraps the
 * response as a LogChallengeEventResponse. After construction the setters can be called in any
 * order, and every one returns the same instance so calls chain.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_AttachToTable : GSTypedRequest<LogChallengeEventRequest_AttachToTable, LogChallengeEventResponse>
	{
		/// <summary>
		/// The base constructor receives the request type first, and the eventKey is added straight
		/// after, so it is already present before any setter runs.
		/// </summary>
		public LogChallengeEventRequest_AttachToTable() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "AttachToTable");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_AttachToTable SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		
		public LogChallengeEventRequest_AttachToTable Set_FriendId( string value )
		{
			request.AddString("FriendId", value);
			return this;
		}
		/// <summary>
		/// Place is the only attribute here added as a number (a long through AddNumber); FriendId,
		/// TableId and Answer go in as strings.
		/// </summary>
		public LogChallengeEventRequest_AttachToTable Set_Place( long value )
		{
			request.AddNumber("Place", value);
			return this;
		}
		public LogChallengeEventRequest_AttachToTable Set_TableId( string value )
		{
			request.AddString("TableId", value);
			return this;
		}
		public LogChallengeEventRequest_AttachToTable Set_Answer( string value )
		{
			request.AddString("Answer", value);
			return this;
		}
	}
}
