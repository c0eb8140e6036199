/*
 * Steps through localized tutorial texts; when they run out, the next advance asks
 * ServerMultiplayer to create a tutorial table. Cancel hides this window and gives TutorialOne two
 * callbacks, one to skip and one to continue. Skipping sends a server event, and on success sets
 * level 2, adds the XP from the reply and shows TutorialOne's tutorial.
 */
using GameSparks.Api.Responses;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Localization;
using Tarneeb.Server;
using UnityEngine;

namespace Tarneeb.Tutorial
{
    public class PreGameTutor : MonoBehaviour
    {
        [SerializeField]
        private TextMeshLocalization tutorText;

        private TextKeys[] tutorArray = { TextKeys.BT1, TextKeys.BT2 }; 
        /// <summary>
        /// Index of the next text to show; ShowNextWindow increments it. After ShowMe it is 1, the
        /// next advance shows BT2, and the one after creates the table.
        /// </summary>
        private int step = 0;

        public void ShowMe()
        {
            gameObject.SetActive(true);
            ShowNextWindow(tutorArray[step]);
        }

        /// <summary>
        /// Only re-shows the window and keeps step, so the tutorial resumes where it was hidden.
        /// </summary>
        public void Continue()
        {
            gameObject.SetActive(true);
        }

        public void HideMe()
        {
            gameObject.SetActive(false);
        }

        private void ShowNewWindow()
        {
            if (step < tutorArray.Length)
            {
                ShowNextWindow(tutorArray[step]);
            }
            else
            {
               ServerMultiplayer.Instance.CreateTututorTable();
            }
        }

        private void ShowNextWindow(TextKeys newText)
        {
            tutorText.SetText(newText);
            step++;
        }

        private void Cancel()
        {
            TutorialOne.instance.ShowCancel(SkipBasicTutorial,Continue);
            HideMe();
        }

        private void SkipBasicTutorial()
        {
            new GameSparks.Api.Requests.LogEventRequest().SetEventKey("SkipBasicTutorial")
                 .Send((response) =>

                 {
                     if (!response.HasErrors)
                     {
                         int xpForAdd = response.ScriptData.GetInt("addxp").Value;
                         PlayerData.Instance.SetLVL(2);
                         PlayerData.Instance.AddXP(xpForAdd);

                         TutorialOne.instance.ShowTutorial();
                     }
                     else
                     {
                         Debug.LogError("SkipBasicTutorial: ERROR");
                     }
                 });
        }
    }
}
