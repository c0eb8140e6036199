/*
 * Base for table components driven by the current challenge: Start subscribes the virtual NewData
 * and NewRound hooks to the challenge's NewTurn and RoundFinish events and OnDestroy removes them,
 * with MyStart and MyDestroy as the subclasses' own set-up and tear-down.
 */
using Tarneeb.ActionPhase.Data;
using Tarneeb.ActionPhase.Server;
using Tarneeb.Interface;
using UnityEngine;

namespace Tarneeb.ActionPhase
{
    public class ActionPhaseBase : MonoBehaviour
    {
        protected IGetChallengeData TarneebChallengeData()
        {
            return CurrentChallenge.Instance.GetChallengeData();
        }
        protected ActionPhaseSendData TarneebServer()
        {
            return CurrentChallenge.Instance.SendServerRequest();
        }
        protected CurrentChallenge TarneebChallenge()
        {
            return CurrentChallenge.Instance.GetCurrentChallenge();
        }
        /// <summary>
        /// Subclasses extend MyStart and MyDestroy instead of declaring Start or OnDestroy, so
        /// these subscriptions still run.
        /// </summary>
        protected void Start()
        {
            CurrentChallenge.Instance.NewTurn += NewData;
            CurrentChallenge.Instance.RoundFinish += NewRound;
            MyStart();
        }
        protected void OnDestroy()
        {
            CurrentChallenge.Instance.NewTurn -= NewData;
            CurrentChallenge.Instance.RoundFinish -= NewRound;
            MyDestroy();
        }
        protected virtual void MyStart()
        {
        }
        protected virtual void MyDestroy()
        {
        }
        protected virtual void NewData()
        {
        }
        protected virtual void NewRound()
        {
        }
    }
}
