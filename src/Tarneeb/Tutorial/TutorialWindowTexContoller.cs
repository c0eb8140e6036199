using Tarneeb.Enums;
using Tarneeb.Localization;
using UnityEngine;

namespace Tarneeb.Tutorial
{
    /// <summary>
    /// Text and button of the power-up tutorial window; TutorialActionPhase sets the text and
    /// points the button (a tk2dButton) at its handlers.
    /// </summary>
    public class TutorialWindowTexContoller : MonoBehaviour
    {
        [SerializeField]
        private TextMeshLocalization title;

        [SerializeField]
        private GameObject onButton;

        public void SetTitle(TextKeys key)
        {
            title.SetText(key);
        }

        public GameObject GetOnButton()
        {
            return onButton;
        }
    }
}
