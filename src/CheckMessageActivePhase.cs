/*
 * Shows a lost-connection message when no new turn arrives for 15 seconds: each turn hides it and
 * restarts one timer coroutine, and the game-finish event stops the timer without hiding the
 * message.
 */
using System.Collections;
using Tarneeb.ActionPhase;
using UnityEngine;

public class CheckMessageActivePhase : ActionPhaseBase
{
    [SerializeField]
    private ConnectChecker _connection;

    private IEnumerator _waitConnection;
    protected override void MyStart()
    {
        Tarneeb.ActionPhase.Data.CurrentChallenge.Instance.GameFinish += GameEnd;
    }

    protected override void MyDestroy()
    {
        Tarneeb.ActionPhase.Data.CurrentChallenge.Instance.GameFinish -= GameEnd;
    }

    protected override void NewData()
    {
        StartWait();
    }

    private void GameEnd()
    {
        if (_waitConnection != null)
            StopCoroutine(_waitConnection);
    }

    private void StartWait()
    {
        // Stopping the old timer first keeps an earlier turn's timer from showing the message.
        if (_waitConnection != null)
            StopCoroutine(_waitConnection);
        _waitConnection = WaitConnection();
        StartCoroutine(_waitConnection);
    }

    private IEnumerator WaitConnection()
    {
        _connection.ShowLostMessage(false);
        yield return new WaitForSeconds(15);
        _connection.ShowLostMessage(true);
    }
}
