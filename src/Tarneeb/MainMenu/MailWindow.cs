/*
 * A tabbed window that shows one GameObject from AllWindow at a time, indexed by the toggle
 * group's selection, so the array order must match the toggle order. Opening shows the selected
 * entry, and toggle changes do the same once the listener is added, a tenth of a second after
 * enabling.
 */
using UnityEngine;

namespace Tarneeb.MainMenu
{
    public class MailWindow : Window
    {
        [SerializeField]
        private GameObject[] AllWindow;

        [SerializeField]
        private tk2dUIToggleButtonGroup Panel;

        protected override void Open()
        {
            OpenNewWindow();
        }

        private void OnEnable()
        {
            StartCoroutine(AddListeners());
        }

        System.Collections.IEnumerator AddListeners()
        {
            yield return new WaitForSeconds(0.1f);
            Panel.OnChange += OpenNewWindow;
        }
        

        private void OnDisable()
        {
            Panel.OnChange -= OpenNewWindow;
        }

        private void OpenNewWindow()
        {
            // An entry that is already active is left alone.
            if (!(AllWindow[Panel.SelectedIndex].activeSelf))
            {
                HideOld();
                AllWindow[Panel.SelectedIndex].SetActive(true);
            }
        }

        private void HideOld()
        {
            foreach (var t in AllWindow)
            {
                if (t.activeSelf)
                {
                    t.SetActive(false);
                }
            }
        }
    }
}
