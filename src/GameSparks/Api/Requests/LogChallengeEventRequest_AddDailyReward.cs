/*
 * Builds a challenge event request whose event key is fixed to AddDailyReward, and wraps the
 * response as a LogChallengeEventResponse. Callers chain setters that add the challenge instance
 * id and two reward counts.
 */
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Api;

// AUTO GENERATED CODE - DO NOT MODIFY

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_AddDailyReward : GSTypedRequest<LogChallengeEventRequest_AddDailyReward, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_AddDailyReward() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "AddDailyReward");
		}
		
		/// <summary>
		/// If the response object is not a GSData, the `as` cast yields null, and that null is what
		/// reaches the LogChallengeEventResponse constructor.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_AddDailyReward SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		
		/// <summary>
		/// Both counts are added through AddString, so they travel as strings, not numbers.
		/// </summary>
		public LogChallengeEventRequest_AddDailyReward Set_SoftCount( string value )
		{
			request.AddString("SoftCount", value);
			return this;
		}
		public LogChallengeEventRequest_AddDailyReward Set_HardCount( string value )
		{
			request.AddString("HardCount", value);
			return this;
		}
	}
}
