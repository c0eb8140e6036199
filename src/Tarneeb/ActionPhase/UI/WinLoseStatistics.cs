/*
 * End-of-game results window. ShowMe sets the win or loss heading and colour, adds confetti on a
 * win, and starts a coroutine that counts up XP, points and coins in turn. The Home and Next
 * buttons either leave straight for the main menu or, after some losses, open the rewarded-video
 * window first. The status string saved in ShowMe decides which.
 */
using System.Collections;
using Tarneeb.Constant;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tarneeb.ActionPhase.UI
{
    public class WinLoseStatistics : MonoBehaviour
    {
        [SerializeField]
        private ShowVideo ShowVideoWindow;

        [SerializeField]
        private TextMeshLocalization Description;

        [SerializeField]
        private TextMeshLocalization XPText;

        [SerializeField]
        private TextMeshLocalization PointsText;

        [SerializeField]
        private TextMeshLocalization CoinsText;

        [SerializeField]
        private GameObject hommeButton;

        [SerializeField]
        private GameObject nextButton;

        [SerializeField]
        private GameObject loading;

        private string Status;

        public void ShowMe(string xp, string points, string soft, string status)
        {
            this.gameObject.SetActive(true);

            // With no current table there is no next game, so Next is hidden and Home is moved to
            // take its place.
            if (GameData.Instance.GetCurrentTable() == GameTables.None)
            {
                this.nextButton.SetActive(false);
                this.hommeButton.transform.localPosition = new Vector3(2.25f, -4.54f, -1f);
            }

            if (status == "win")
            {
                this.Description.SetText(TextKeys.AP9);
                this.Description.GetTextMesh().color = Color.green;
                Instantiate(Resources.Load("AnimationConfetti"), tk2dCamera.Instance.transform);
            }
            else
            {
                this.Description.SetText(TextKeys.AP8);
                this.Description.GetTextMesh().color = Color.red;
            }

            this.StartCoroutine(this.RunCounters(xp, points, soft));

            // Set after the coroutine starts; RunCounters does not read it, and only Home and Next
            // use it.
            this.Status = status;
        }

        private IEnumerator RunCounters(string xpstr, string pointstr, string softstr)
        {
            var xp = 0;
            var points = 0;
            var soft = 0;

            // Text that cannot be parsed counts as 0.
            int.TryParse(xpstr, out xp);
            int.TryParse(pointstr, out points);
            int.TryParse(softstr, out soft);

            var count = 0;
            var shownValue = 0;

            this.XPText.SetString((0).ToString());
            this.PointsText.SetString(0.ToString());
            this.CoinsText.SetString(0.ToString());

            // Sixty steps about 0.01 s apart, each waiting at least one frame. Steps 1-19 count XP
            // up from 1 to 19, step 20 shows the real XP, steps 21-39 and 40 do the same for
            // points, steps 41-59 and 60 for coins, and the coroutine then ends. The counting
            // figures are always 1 to 19, whatever the real values.
            while (count <= 60)
            {
                count++;
                if (count < 20)
                {
                    shownValue++;
                    this.XPText.SetString(shownValue.ToString());
                }

                if (count == 20)
                {
                    shownValue = 0;
                    this.XPText.SetString(xp.ToString());
                }

                if (count > 20 && count < 40)
                {
                    shownValue++;
                    this.PointsText.SetString(shownValue.ToString());
                }

                if (count == 40)
                {
                    shownValue = 0;
                    this.PointsText.SetString(points.ToString());
                }

                if (count > 40 && count < 60)
                {
                    shownValue++;
                    this.CoinsText.SetString(shownValue.ToString());
                }

                if (count == 60)
                {
                    this.CoinsText.SetString(soft.ToString());
                    yield break;
                }

                yield return new WaitForSeconds(0.01f);
            }
        }

        private void Home()
        {
            this.gameObject.SetActive(false);

            // A win always leaves at once. On a loss, Random.Range(0, 101) gives an integer from 0
            // to 100, so 60 of the 101 values (above 40) leave at once and the other 41 open the
            // video window.
            if (this.Status == "win" || (this.Status != "win" && Random.Range(0, 101) > 40))
            {
                GameData.Instance.SetCurrenTable(GameTables.None);
                this.ShowLoading();
                SceneManager.LoadScene(Const.SceneMainMenu);
            }
            else
            {
                // false tells ShowVideo to clear the table rather than start another game.
                this.ShowVideoWindow.ShowMe(false);
            }
        }

        private void Next()
        {
            // Same odds as Home, but leaving starts another game and the video window is told so.
            if (this.Status == "win" || (this.Status != "win" && Random.Range(0, 101) > 40))
            {
                GameData.Instance.PlayAgane();
                this.ShowLoading();
                SceneManager.LoadScene(Const.SceneMainMenu);
            }
            else
            {
                this.ShowVideoWindow.ShowMe(true);
            }
        }

        private void ShowLoading()
        {
            // Turns on every child of the loading object before the scene load starts.
            for (var i = 0; i < loading.transform.childCount; i++)
            {
                loading.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }
}
