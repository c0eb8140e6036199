using Tarneeb.Enums;
using Tarneeb.Localization;
using UnityEngine;

namespace Tarneeb.ActionPhase
{
    /// <summary>
    /// One hint panel of the basic tutorial table. TutorialBasic shows it with a text and an id;
    /// its button asks the tutorial for the next step, which hides it or shows the next panel.
    /// </summary>
    public class TutorialBasicNotWindow : MonoBehaviour
    {
        [SerializeField]
        private TextMeshLocalization text;

        private TutorialBasic tutorial;
        private int myId;

        public void ShowMe(TextKeys key, TutorialBasic tutorial, int id)
        {
            this.tutorial = tutorial;
            myId = id;
            text.SetText(key);
            gameObject.SetActive(true);
        }

        public void HideMe()
        {
            gameObject.SetActive(false);
        }

        public int GetMyId()
        {
            return myId;
        }

        /// <summary>
        /// Not called from code; wired to the panel's button in the scene. On a step where the
        /// player must bid or play, the panel stays until that move.
        /// </summary>
        private void PressMe()
        {
            tutorial.GetNextStep(false);
        }
    }
}
