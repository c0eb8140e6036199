/*
 * Pause window that hands its sound and music controls to the Audio component found by tag. It
 * also warns about the cost of leaving and can leave the game. ShowAralm and ExitGame both take
 * 10% of the table entry fee for the current challenge.
 */
using GameSparks.Api.Requests;
using Tarneeb.ActionPhase.Data;
using Tarneeb.AudioControl;
using Tarneeb.Constant;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tarneeb.ActionPhase.UI
{
    public class PauseMenu : MonoBehaviour
    {
        [SerializeField] private TextMeshLocalization m_SoundText;
        [SerializeField] private TextMeshLocalization m_MusicText;
        [SerializeField] private GameObject AlarmWindow;
        [SerializeField] private TextMeshLocalization alarmDescription;
        [SerializeField] private tk2dSlicedSprite m_Sound;
        [SerializeField] private tk2dSlicedSprite m_Music;
        [SerializeField] private GameObject loading;
        private Audio m_AudoMix;
        private string Preffkey;
        private int sound;
        private GameObject Window;

        private void Start()
        {
            m_AudoMix = GameObject.FindGameObjectWithTag("Audio").GetComponent<Audio>();
            m_AudoMix.SetData(m_SoundText, m_MusicText, m_Sound, m_Music);
            m_AudoMix.SoundButton("0");
            Window = transform.GetChild(0).gameObject;
            HideMe();
        }

        private void ShowMe()
        {
            Window.SetActive(true);
        }

        private void HideMe()
        {
            // Closes the alarm if it is open and otherwise the window, so each call hides one
            // layer.
            if (AlarmWindow.activeSelf)
            {
                AlarmWindow.SetActive(false);
            }
            else
            {
                Window.SetActive(false);
            }
        }

        private void SoundButton(string num)
        {
            m_AudoMix.SoundButton(num);
        }

        private void ShowAralm()
        {
            alarmDescription.SetText(TextKeys.AP26, GameData.Instance.GetTableEntryFee(CurrentChallenge.Instance.GetChallengeData().GetChallengeShortCode()) * 0.1f, string.Empty);
            AlarmWindow.SetActive(true);
        }

        private void ExitGame()
        {
            // The cast truncates, so a fee of 25 charges 2 while the alarm is given 2.5.
            int entry = (int)(GameData.Instance.GetTableEntryFee(CurrentChallenge.Instance.GetChallengeData().GetChallengeShortCode()) * 0.1f);

            // The coins are taken locally before the leave request is sent and the main menu scene
            // is loaded.
            PlayerData.Instance.ChangeSoftCurrency(-entry);
            CurrentChallenge.Instance.SendServerRequest().LeaveGame();
            loading.transform.GetChild(1).gameObject.SetActive(true);
            SceneManager.LoadScene(Const.SceneMainMenu);
        }
    }
}
