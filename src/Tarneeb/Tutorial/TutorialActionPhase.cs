/*
 * Runs the power-up tutorial on the game screen. In Start, if the PowerUp tutorial entry is 0 and
 * the level is at least 1, the main button's click both saves the entry on the server and advances
 * the steps. At level 3 an intro window is also scheduled for 25 seconds later. Each OpenOnClick
 * call moves _powerUpStep on. The first call hides the hint and highlights the Players toggles.
 * The second restores them and highlights the PowerUps buttons, and the third restores those.
 * _coruntine holds the single pending timer so a click can cancel it.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System;
using System.Collections;
using System.Collections.Generic;
using Tarneeb.Constant;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Localization;
using Tarneeb.Notification;
using Tarneeb.Server;
using UnityEngine;

namespace Tarneeb.Tutorial
{
    public class TutorialActionPhase : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_PowerUpWindow;

        [SerializeField]
        private GameObject m_Button;

        [SerializeField]
        private GameObject Players;

        [SerializeField]
        private GameObject PowerUps;

        /// <summary>
        /// Start acts only when the PowerUp entry is 0; SaveOnServer writes 1 for it. Reading a
        /// missing key throws.
        /// </summary>
        private Dictionary<TutorialKey, int> tutorialDataServer;
        private TutorialKey indexForSaveOnServer;

        private int charLVL;
        /// <summary>
        /// Z the main button moves to while the hint shows. MoveButton records the Z it had just
        /// before each move in stockZ.
        /// </summary>
        private float newZ = 40;
        private float stockZ;
        /// <summary>
        /// Click count. Only values 1 to 3 do anything; later clicks just increase it.
        /// </summary>
        private int _powerUpStep;

        private IEnumerator _coruntine;

        private void Start()
        {
            tutorialDataServer = PlayerData.Instance.GetmyTutorialData();
            charLVL = PlayerData.Instance.GetLVL();

            indexForSaveOnServer = TutorialKey.PowerUp;

           if (tutorialDataServer[TutorialKey.PowerUp] == 0 && PlayerData.Instance.GetLVL() >= 1)
            {
                // Both handlers are added to the same click, in this order. So each click sends
                // the save before advancing the step.
                SingInAction(SaveOnServer);
                SingInAction(OpenOnClick);
            }

           if (tutorialDataServer[TutorialKey.PowerUp] == 0 && charLVL == 3)
            {
                _coruntine = Timer(25, ShoweTutorial);
                StartCoroutine(_coruntine);
            }
        }

        private void ShoweTutorial()
        {
            ActiveWindow(true);
            // The window's button sends the "HideTutoriaWindow" message to this object, which is
            // how that private method is reached.
            SetButtonData(gameObject, "HideTutoriaWindow", true);

            SetText(TextKeys.TUT6);
        }

        private void HideTutoriaWindow()
        {
            ActiveWindow(false);
            SetButtonData(null, null, false);

            ShowePowerUp();
        }

        private void ShowePowerUp()
        {
            ActiveArrows(true, 0);
            ActiveWindow(true);

            SetText(TextKeys.TUT13);

            MoveButton(newZ);

            // This timer is stored in _coruntine, so a click stops it and HidePowerUp does not run
            // again later.
            _coruntine = Timer(30, HidePowerUp);
            StartCoroutine(_coruntine);
        }

        private void HidePowerUp()
        {
            ActiveWindow(false);
            ActiveArrows(false, 0);
            MoveButton(stockZ);
        }

        private void SingInAction(Action metodCall)
        {
            m_Button.GetComponent<tk2dButton>().CallOnClik += metodCall;
        }

        private void MoveButton(float positionZ)
        {
            stockZ = m_Button.transform.position.z;
            m_Button.transform.position = new Vector3(m_Button.transform.position.x, m_Button.transform.position.y, positionZ);
        }

        private void ActiveArrows(bool active, int index)
        {
            m_PowerUpWindow.GetComponent<Arrow>().ActiveArrow(active, index);
        }

        private void ActiveWindow(bool active)
        {
            m_PowerUpWindow.SetActive(active);
        }

        private void SetText(TextKeys key)
        {
            m_PowerUpWindow.GetComponent<TutorialWindowTexContoller>().SetTitle(key);
        }

        /// <summary>
        /// Passing null for both clears what the window button calls; active shows or hides it.
        /// </summary>
        private void SetButtonData(GameObject targetObject, string messageNamem, bool active)
        {
            GameObject onButton = m_PowerUpWindow.GetComponent<TutorialWindowTexContoller>().GetOnButton();

            tk2dButton button = onButton.GetComponent<tk2dButton>();

            button.targetObject = targetObject;
            button.messageName = messageNamem;

            onButton.SetActive(active);
        }

        /// <summary>
        /// Waits the given seconds of scaled time, then calls metodCall, unless StopCoroutine
        /// cancels it first.
        /// </summary>
        private IEnumerator Timer(float time, Action metodCall)
        {
            yield return new WaitForSeconds(time);
            metodCall();
        }

        private void SaveOnServer()
        {
            ServerData.Instance.SendNewRequestInt(SetServerDataKey.DataTutorial, indexForSaveOnServer, 1);
        }

        private void OpenOnClick()
        {
            if (_coruntine != null)
            {
                // Stops the pending 25-second intro or 30-second hint timer so it cannot run after
                // the player has already clicked.
                StopCoroutine(_coruntine);
            }

            _powerUpStep++;

            switch (_powerUpStep)
            {
                case 1:
                    // First click: clears the hint and puts the button back, then highlights the
                    // Players toggles with TUT17.
                    HidePowerUp();
                    PowerUpsShowToggleButton(Players, -12, true, TextKeys.TUT17);
                    break;
                case 2:
                    // Second click: restores Players and unhooks their clicks, then highlights the
                    // PowerUps buttons with TUT18.
                    PowerUpsShowToggleButton(Players, 0, false, TextKeys.None);
                    PowerUpsShowButton(PowerUps, -12, true, TextKeys.TUT18);
                    break;
                case 3:
                    // Third click: restores PowerUps and hides the window, which ends the
                    // tutorial.
                    PowerUpsShowButton(PowerUps, 0, false, TextKeys.None);
                    break;
            }
        }

        private void PowerUpsShowToggleButton(GameObject parent, int z, bool showeWindow, TextKeys key)
        {
            ActiveWindow(showeWindow);
            SetButtonData(null, null, false);

            SetText(key);

            // Local Z is -12 while a group is highlighted and 0 once its step ends.
            parent.transform.localPosition = new Vector3(parent.transform.localPosition.x, parent.transform.localPosition.y, z);

            var powerUpsBinding = parent.GetComponentsInChildren<tk2dUIToggleButton>();

            foreach (var item in powerUpsBinding)
            {
                // A highlighted group's children advance the steps on a click; once the group is
                // put back they no longer do.
                if (showeWindow) { item.CallOnClik += OpenOnClick; } else { item.CallOnClik -= OpenOnClick; }
            }
        }

        private void PowerUpsShowButton(GameObject parent, int z, bool showeWindow, TextKeys key)
        {
            ActiveWindow(showeWindow);
            SetButtonData(null, null, false);

            SetText(key);

            parent.transform.localPosition = new Vector3(parent.transform.localPosition.x, parent.transform.localPosition.y, z);

            var powerUpsBinding = parent.GetComponentsInChildren<tk2dButton>();

            foreach (var item in powerUpsBinding)
            {
                if (showeWindow) { item.CallOnClik += OpenOnClick; } else { item.CallOnClik -= OpenOnClick; }
            }
        }

        private void Hide()
        {
            ActiveWindow(false);
            SetButtonData(null, null, false);
        }
    }
}
