/*
 * Slides the chat or power-up panel in and out with a single Animation clip, played forwards to
 * show and backwards to hide. The showUI flag keeps repeated show or hide calls from restarting
 * the clip. Each new round hides the panel.
 */
using Tarneeb.ActionPhase.Data;
using Tarneeb.Constant;
using Tarneeb.Enums;
using UnityEngine;

namespace Tarneeb.ActionPhase.UI
{
    public class ShowChat : ActionPhaseBase
    {
        [SerializeField]
        private ChatPowerUpMessageManager UIChatPanel;

        private Animation Anim;

        private bool showUI;

        protected override void MyStart()
        {
            this.Anim = this.GetComponent<Animation>();
            this.showUI = false;
        }

        protected override void NewRound()
        {
            this.HideUI();
        }

        private void ShowUI(string whatUI)
        {
            // Nothing opens during the basic tutorial challenge, and a second show call while the
            // panel is already open is ignored.
            if (this.showUI || this.TarneebChallengeData().GetChallengeShortCode() == GameTables.basicTutorial)
            {
                return;
            }

            this.showUI = true;
            this.Anim[Const.AnimPlauerUI].speed = 1;
            this.Anim.Play(Const.AnimPlauerUI);

            // "0" selects the chat view; any other value selects the power-up view.
            if (whatUI == "0")
            {
                this.UIChatPanel.ShowChat();
            }
            else
            {
                this.UIChatPanel.ShowPowerUp();
            }
        }

        private void HideUI()
        {
            if (!this.showUI)
            {
                return;
            }

            this.showUI = false;
            // Negative speed with time set to the clip's length plays the same clip from its end
            // back to its start.
            this.Anim[Const.AnimPlauerUI].speed = -1;
            this.Anim[Const.AnimPlauerUI].time = this.Anim[Const.AnimPlauerUI].length;
            this.Anim.Play(Const.AnimPlauerUI);
        }
    }
}
