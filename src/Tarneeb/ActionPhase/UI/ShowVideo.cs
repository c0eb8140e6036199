/*
 * Offers one rewarded video for free power-ups before leaving a finished game. The first press
 * requests the ad and then changes the text; the next press leaves, either starting another game
 * or clearing the table, and loads the main menu. ShowMe records which of those two exits applies.
 */
using Tarneeb.Ads;
using Tarneeb.Data;
using Tarneeb.Localization;
using Tarneeb.Constant;
using Tarneeb.Enums;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tarneeb.ActionPhase.UI
{
    public class ShowVideo : MonoBehaviour
    {
        [SerializeField]
        private TextMeshLocalization text;

        private bool block;

        private bool nextGame;

        private bool alreadyWatched;

        private void Start()
        {
            this.alreadyWatched = false;
            this.block = false;
        }

        public void ShowMe(bool nextGame)
        {
            this.nextGame = nextGame;
            this.gameObject.SetActive(true);
        }

        private void HideMe()
        {
            this.gameObject.SetActive(false);
            if (this.nextGame)
            {
                GameData.Instance.PlayAgane();
            }
            else
            {
                GameData.Instance.SetCurrenTable(GameTables.None);
            }

            SceneManager.LoadScene(Const.SceneMainMenu);
        }

        private void WatchVideo()
        {
            // block ignores presses while the ad request is pending.
            if (this.block)
            {
                return;
            }

            this.block = true;

            // After one watched video the same button acts as "continue" and leaves the scene.
            if (this.alreadyWatched)
            {
                this.HideMe();
                return;
            }

            AdsController.instance.RequestRewardedVideo(VideoAdsType.FreePowerups, (result) =>
            {
                // The callback does not look at result, so any reply unlocks the button and
                // switches the text.
                this.alreadyWatched = true;
                this.block = false;
                this.text.SetText(this.nextGame ? TextKeys.FreePw2 : TextKeys.FreePw1);
            });
        }
    }
}
