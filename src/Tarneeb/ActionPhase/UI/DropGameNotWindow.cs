/*
 * Opens its first child as a window when CurrentChallengeDataParser.LeaveGame fires, and PressMe
 * loads the main menu scene. The handler is removed in OnDestroy.
 */
using GameSparks.Core;
using Tarneeb.ActionPhase.Data;
using Tarneeb.Constant;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Tarneeb.ActionPhase.UI
{
    public class DropGameNotWindow : MonoBehaviour
    {
        private GameObject window;

        private void Start()
        {
            CurrentChallengeDataParser.LeaveGame += ShowMe;
            // The window is taken as the first child, so the order of the hierarchy matters.
            window = gameObject.transform.GetChild(0).gameObject;
        }

        private void OnDestroy()
        {
            CurrentChallengeDataParser.LeaveGame -= ShowMe;
        }

        private void ShowMe()
        {
            window.SetActive(true);
        }

        private void PressMe()
        {
            SceneManager.LoadScene(Const.SceneMainMenu);
        }
    }
}
