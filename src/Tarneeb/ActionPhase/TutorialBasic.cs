/*
 * Runs the basic tutorial as a numbered sequence of steps. Each advance increments a shared step
 * counter, shows the tutorial window for that step or schedules another advance, and reports the
 * new step to the server. Steps listed in playersTurnSteps stop the automatic chain until a call
 * passes playerGo as true. Windows with ids 0 and 1 are followed by windows 1 and 2 on the next
 * calls without moving the step, so step 1 spans three windows.
 */
using Tarneeb.Enums;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Tarneeb.ActionPhase
{
    public class TutorialBasic : ActionPhaseBase
    {
        [SerializeField] TutorialBasicNotWindow[] allWindows;

        /// <summary>
        /// Static, so the count is shared by every instance and keeps its value when a new instance
        /// starts, since nothing here resets it.
        /// </summary>
        private static int step = 0;
        private IEnumerator waitStep;
        private TutorialBasicNotWindow activeWindow;
        /// <summary>
        /// At these steps the automatic advance stops, and only GetNextStep(true) moves on.
        /// </summary>
        private readonly IList<int> playersTurnSteps = new List<int>()
        { 3, 8, 13, 16, 24, 27, 31, 38, 43, 47, 54, 60, 62, 69 };

        protected override void MyStart()
        {
            // Outside the basic tutorial challenge the component removes itself, so no step ever
            // runs.
            if (TarneebChallengeData().GetChallengeShortCode() == GameTables.basicTutorial)
            {
                GetNextStep(false);
            }
            else
            {
                Destroy(this);
            }
        }

        public void GetNextStep(bool playerGo)
        {
            // && binds tighter than ||, so a pending follow-up window always consumes the call;
            // otherwise a player-turn step blocks only when playerGo is false.
            if (CheckNextWindow() || playersTurnSteps.Contains(step) && !playerGo)
            {
                return;
            }
            step++;
            TryShowNextWindow();

            TarneebServer().NextTutorStep(step);
        }

        public void ShowNextWindow(TextKeys key, int windowNumber, int windowId)
        {
            HideActiveVindow();
            allWindows[windowNumber].ShowMe(key, this, windowId);
            activeWindow = allWindows[windowNumber];
        }


        private void TryShowNextWindow()
        {
            HideActiveVindow();
            // Steps with a window wait for an outside call to advance; any other step re-enters
            // GetNextStep after one second through WaitForNextStep.
            switch (step)
            {
                case 1:
                    ShowNextWindow(TextKeys.BT3, 0, 0);
                    break;
                case 2:
                    ShowNextWindow(TextKeys.BT6, 3, 3);
                    break;
                case 6:
                    ShowNextWindow(TextKeys.BT7, 0, 4);
                    break;
                case 7:
                    ShowNextWindow(TextKeys.BT8, 4, 5);
                    break;
                case 8:
                    ShowNextWindow(TextKeys.BT9, 5, 6);
                    break;
                case 11:
                    ShowNextWindow(TextKeys.BT10, 0, 7);
                    break;
                case 72:
                    ShowNextWindow(TextKeys.BT11, 0, 8);
                    break;
                default:
                    // Stopping the earlier coroutine keeps at most one delayed advance pending.
                    if (waitStep != null)
                    {
                        StopCoroutine(waitStep);
                        waitStep = null;
                    }
                    waitStep = WaitForNextStep();
                    StartCoroutine(waitStep);
                    break;
            }
        }

        private bool CheckNextWindow()
        {
            if (!activeWindow)
            {
                return false;
            }
            // activeWindow still refers to a window after it is hidden, so the id of the last
            // window shown decides which follow-up appears.
            if (activeWindow.GetMyId() == 0)
            {
                ShowNextWindow(TextKeys.BT4, 1, 1);
                return true;
            }
            if (activeWindow.GetMyId() == 1)
            {
                ShowNextWindow(TextKeys.BT5, 2, 2);
                return true;
            }

            return false;
        }

        private void HideActiveVindow()
        {
            if (activeWindow)
            {
                activeWindow.HideMe();
            }
        }

        private IEnumerator WaitForNextStep()
        {
            yield return new WaitForSeconds(1);
            waitStep = null;
            // Once the step reaches 73, the timer stops advancing it.
            if (step < 73)
            {
                GetNextStep(false);
            }
        }
    }
}
