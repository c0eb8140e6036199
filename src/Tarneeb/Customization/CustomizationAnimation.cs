/*
 * Runs a strip of three tab buttons, each with its own panel. OnEnable resets the order to
 * Customize, HairColor, SkinColor and shows only the customize panel. ActivMe slides the chosen
 * button into the first slot and swaps the previous occupant into the chosen button's old slot,
 * hiding that button's panel. StartAnimation moves each button and shows the panel of whichever
 * button arrives in the first slot. ButtonsPosition is updated at once, so the arrival check reads
 * the newest order.
 */
using System.Collections;
using UnityEngine;

namespace Tarneeb.Customization
{
    public class CustomizationAnimation : MonoBehaviour
    {
        [SerializeField]
        GameObject CustomizeButton;
        [SerializeField]
        GameObject CustomizePanel;
        [SerializeField]
        GameObject HairColorButton;
        [SerializeField]
        GameObject HairColorPanel;
        [SerializeField]
        GameObject SkinColorButton;
        [SerializeField]
        GameObject SkinColorPanel;

        /// <summary>
        /// Local x of the three slots; index 0 is the active slot whose panel is shown.
        /// </summary>
        float[] AllPositions = { 1.35f, 0, -1.35f };

        /// <summary>
        /// Which button stands in each slot, index-aligned with AllPositions.
        /// </summary>
        GameObject[] ButtonsPosition = new GameObject[3];

        void OnEnable()
        {
            CustomizeButton.transform.localPosition = new Vector3(AllPositions[0], 0, 0);
            ButtonsPosition[0] = CustomizeButton;
            HairColorButton.transform.localPosition = new Vector3(AllPositions[1], 0, 0);
            ButtonsPosition[1] = HairColorButton;
            SkinColorButton.transform.localPosition = new Vector3(AllPositions[2], 0, 0);
            ButtonsPosition[2] = SkinColorButton;
            ShowCustomizePanel(true);
            HairColorPanel.SetActive(false);
            SkinColorPanel.SetActive(false);
        }

        void ShowCustomizePanel(bool setactive)
        {
            CustomizePanel.SetActive(setactive);
            // Child 0 of the customize button is visible exactly when its panel is hidden.
            CustomizeButton.transform.GetChild(0).gameObject.SetActive(!setactive);
        }

        void ActivMe(string id)
        {
            GameObject StartGo = null;
            // If the named button already holds slot 0, or id matches none, StartGo stays null and
            // the loop below matches nothing, so nothing moves.
            if (id == "HairColor" && ButtonsPosition[0] != HairColorButton)
            {
                StartCoroutine(StartAnimation(HairColorButton, AllPositions[0]));
                StartGo = HairColorButton;
            }
            else if (id == "SkinColor" && ButtonsPosition[0] != SkinColorButton)
            {
                StartCoroutine(StartAnimation(SkinColorButton, AllPositions[0]));
                StartGo = SkinColorButton;
            }
            else if (id == "Customize" && ButtonsPosition[0] != CustomizeButton)
            {
                StartCoroutine(StartAnimation(CustomizeButton, AllPositions[0]));
                StartGo = CustomizeButton;
            }
            // Example: order Customize, HairColor, SkinColor and id "SkinColor": SkinColor slides
            // to 1.35, the loop finds it at i = 2, Customize slides to -1.35 with its panel
            // hidden, and the order becomes SkinColor, HairColor, Customize.
            for (int i = 0; i < ButtonsPosition.Length; i++)
            {
                if (ButtonsPosition[i] == StartGo)
                {
                    StartCoroutine(StartAnimation(ButtonsPosition[0], AllPositions[i]));
                    ChangePanelStatus(ButtonsPosition[0], false);
                    ButtonsPosition[i] = ButtonsPosition[0];
                    ButtonsPosition[0] = StartGo;
                    break;
                }
            }
        }

        IEnumerator StartAnimation(GameObject go, float needPosition)
        {
            float t = 0;
            float startPosition = go.transform.localPosition.x;
            // Every 0.01 s t grows by 0.1; Mathf.Lerp clamps t at 1, so after about ten steps x
            // equals needPosition exactly and the loop ends. y and z are reset to 0 on each step.
            while (go.transform.localPosition.x != needPosition)
            {
                yield return new WaitForSeconds(0.01f);
                t += 0.1f;
                go.transform.localPosition = new Vector3(Mathf.Lerp(startPosition, needPosition, t), 0, 0);
            }
            // A panel is shown only once its button reaches the active slot, and only if no later
            // tap has given that slot to another button.
            if (needPosition == AllPositions[0] && ButtonsPosition[0] == go)
            {
                ChangePanelStatus(go, true);
            }
        }

        void ChangePanelStatus(GameObject go, bool show)
        {
            if (go == CustomizeButton)
            {
                ShowCustomizePanel(show);
            }
            else if (go == HairColorButton)
            {
                HairColorPanel.SetActive(show);
            }
            else if (go == SkinColorButton)
            {
                SkinColorPanel.SetActive(show);
            }
        }
    }
}
