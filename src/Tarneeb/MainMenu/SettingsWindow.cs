/*
 * A settings window. On every open it finds the audio controller by the "Audio" tag, hands it this
 * window's sound and music labels and sprites, and forwards sound button presses to it. Choosing a
 * language shows a mask for one second, then closes the language panel and this window and returns
 * to the main menu page.
 */
using Tarneeb.Notification;
using Tarneeb.AudioControl;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Tarneeb.Data;

namespace Tarneeb.MainMenu
{
    public class SettingsWindow : Window
    {
        public static SettingsWindow insatnce;
        [SerializeField]
        private Tarneeb.Localization.TextMeshLocalization m_SoundText;
        [SerializeField]
        private Tarneeb.Localization.TextMeshLocalization m_MusicText;
        [SerializeField]
        private tk2dSlicedSprite m_Sound;
        [SerializeField]
        private tk2dSlicedSprite m_Music;

        [SerializeField]
        private GameObject LanguageWindow;

        private Audio m_AudoMix;

        private string Preffkey;
        private int sound;


        void Awake()
        {
            // The first instance to wake keeps the static reference; later instances leave it
            // unchanged.
            if (null == insatnce)
            {
                insatnce = this;
            }
        }

        public void StartSettings()
        {
            m_AudoMix = GameObject.FindGameObjectWithTag("Audio").GetComponent<Audio>();
            m_AudoMix.SetData(m_SoundText, m_MusicText, m_Sound, m_Music);
            m_AudoMix.SoundButton("0");
        }

        protected override void Open()
        {
            StartSettings();
        }

        void SoundButton(string button)
        {
             m_AudoMix.SoundButton(button);
        }

        #region Local Metods

        void ShowLanguageWindow()
        {
            LanguageWindow.SetActive(true);
        }

        void HideLanguageWindow()
        {
            LanguageWindow.SetActive(false);
        }

        public void ChangeLanguage(LanguagesEnums newLanguage)
        {
            StartCoroutine(HideLanguageWindowDelay());
        }

        System.Collections.IEnumerator HideLanguageWindowDelay()
        {
            // The mask covers a one-second wait. The page change happens only after this window is
            // closed through MM, which OpenWindow must have set.
            NotifacationMeneger.Instance.ShowMask();
            yield return new WaitForSeconds(1);
            NotifacationMeneger.Instance.HideMask();
            HideLanguageWindow();
            MM.CloseWindow();
            MM.OpenNewPage(Enums.PageType.MainMenu);
        }

        #endregion
    }
}
