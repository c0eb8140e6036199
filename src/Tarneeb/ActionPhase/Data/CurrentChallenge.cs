/*
 * Keeps one shared match session; each CreateChallenge call replaces its challenge data, the
 * parser that fills it from the start message, and the request sender.
 */
using System;
using GameSparks.Api.Messages;
using GameSparks.Core;
using Tarneeb.ActionPhase.Server;
using UnityEngine;

namespace Tarneeb.ActionPhase.Data
{
    public class CurrentChallenge
    {
        private static CurrentChallenge _instance;
        public Action NewTurn;
        public Action RoundFinish;
        public Action GameFinish;

        private CurrentChallengeDataParser _dataParser;
        private CurrentChallengeData _challengeData;
        private ActionPhaseSendData _serverRequest;

        /// <summary>
        /// Created on first access; every later access returns that same object.
        /// </summary>
        public static CurrentChallenge Instance => _instance ?? (_instance = new CurrentChallenge());

        public void CreateChallenge(ChallengeStartedMessage message)
        {
            // Detaches the previous parser before its data is replaced; skipped on the first call.
            if (_dataParser != null)
            {
                _dataParser.RemoveListener();
            }
            
            // Must come before building the parser, since SetChallengeData hands it this object.
            _challengeData = new CurrentChallengeData();
            _dataParser = new CurrentChallengeDataParser(SetChallengeData(),message);
            _serverRequest = new ActionPhaseSendData();
        }

        /// <summary>
        /// Same object as SetChallengeData returns; null until CreateChallenge runs.
        /// </summary>
        public Tarneeb.Interface.IGetChallengeData GetChallengeData()
        {
            return _challengeData;
        }
        
        public Tarneeb.Interface.ISetChallengeData SetChallengeData()
        {
            return _challengeData;
        }
        
        public CurrentChallenge GetCurrentChallenge()
        {
            return this;
        }

        public ActionPhaseSendData SendServerRequest()
        {
            return _serverRequest;
        }
    }
}
