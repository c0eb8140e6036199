/*
 * Generic notice window that fills its title, description and icon from NotificationData, shows
 * the requested subset of its buttons and hides the parts left empty. ShowMe runs ShowButtons,
 * SelectImg, SelectTitle and SelectDescription in turn, then stores the data's callback as
 * NextAction for the base class button handlers. When only one button other than index 2 is
 * requested, ShowButtons centers it on x and remembers where it was. OnDisable puts it back, so
 * the next notice starts from the original layout.
 */
using UnityEngine;
using Tarneeb.Localization;
using Tarneeb.Enums;

namespace Tarneeb.Notification
{
    public class NotificationOkNoClose : NotificationWindow
    {
        [SerializeField] private TextMeshLocalization _title;
        [SerializeField] private TextMeshLocalization _description;
        [SerializeField] private tk2dSprite _icon;
        [SerializeField] private GameObject[] _buttons;
        [SerializeField] private GameObject _effect;

        /// <summary>
        /// Position of the centered button before it moved, restored in OnDisable.
        /// </summary>
        private Vector3 _oldPosition;
        private GameObject _changedButton;

        public override void ShowMe<T>(T data)
        {
            NotificationData notifData = data as NotificationData;
            // Null or any other type hides the window at once, which also lets the manager open
            // the next queued notice.
            if (notifData == null)
            {
                HideMe();
                return;
            }

            ShowButtons(notifData.GetButtons());
            SelectImg(notifData.GetImgName());
            SelectTitle(notifData.GetTitleKey(), notifData.GetTitleInt());
            SelectDescription(notifData.GetDescriptionKey(), notifData.GetDescriptionInt());
            NextAction = notifData.GetNextAction();
            _effect.SetActive(notifData.GetEffect());

            gameObject.SetActive(true);
        }

        /// <summary>
        /// Runs whenever the window is hidden, so the centering is undone before another notice
        /// reuses the same buttons.
        /// </summary>
        void OnDisable()
        {
            if (_changedButton == null)
            {
                return;
            }

            _changedButton.transform.localPosition = _oldPosition;
            _changedButton = null;
            _oldPosition = Vector3.zero;
        }

        /// <summary>
        /// Each value in showArray indexes _buttons, so every value must be within its length.
        /// Index 2 is not counted: [0, 1] counts 2 and keeps the layout, while [1, 2] counts 1 and
        /// centers button 1.
        /// </summary>
        private void ShowButtons(int[] showArray)
        {
            //Disable All Buttons
            foreach (GameObject button in _buttons)
            {
                button.SetActive(false);
            }


            int clearButtonsCount = 0;
            //Enable Nessesery
            foreach (int index in showArray)
            {
                _buttons[index].SetActive(true);
                clearButtonsCount += index == 2 ? 0 : 1;
            }

            // Two or more counted buttons keep their designed positions.
            if (clearButtonsCount > 1)
            {
                return;
            }


            // Reached with zero or one counted button. With zero, nothing moves.
            foreach (int index in showArray)
            {
                if (index == 2)
                {
                    continue;
                }

                _oldPosition = _buttons[index].transform.localPosition;
                _changedButton = _buttons[index];
                // Only x is set to 0, so the button moves to the window's horizontal center and
                // keeps its height.
                _changedButton.transform.localPosition = new Vector3(0, _oldPosition.y, _oldPosition.z);
            }
        }

        private void SelectImg(string imgName)
        {
            // An empty name hides the icon, and any other name is applied as the sprite.
            if (imgName != string.Empty)
            {
                _icon.gameObject.SetActive(true);
                _icon.SetSprite(imgName);
            }
            else
            {
                _icon.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Key None and value 0 hide the title; a key alone, a key with a value, or a value alone
        /// (shown as a plain number) are the other cases, which show it again. A value of 0 can
        /// never be shown on its own.
        /// </summary>
        private void SelectTitle(TextKeys textKeys, int value)
        {
            if (textKeys == TextKeys.None && value == 0)
            {
                _title.gameObject.SetActive(false);
                return;
            }

            _title.gameObject.SetActive(true);
            if (textKeys != TextKeys.None && value == 0)
            {
                _title.SetText(textKeys);
            }
            else if (textKeys != TextKeys.None && value != 0)
            {
                _title.SetText(textKeys, value);
            }
            else
            {
                _title.SetString(value);
            }
        }

        /// <summary>
        /// Follows SelectTitle's cases for the description text. For example, key None with a value
        /// of 5 shows just the number 5.
        /// </summary>
        private void SelectDescription(TextKeys textKeys, int value)
        {
            if (textKeys == TextKeys.None && value == 0)
            {
                _description.gameObject.SetActive(false);
                return;
            }

            _description.gameObject.SetActive(true);
            if (textKeys != TextKeys.None && value == 0)
            {
                _description.SetText(textKeys);
            }
            else if (textKeys != TextKeys.None && value != 0)
            {
                _description.SetText(textKeys, value);
            }
            else
            {
                _description.SetString(value);
            }
        }

    }
}
