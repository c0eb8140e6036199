/*
 * Switches between friend sub-panels with a toggle group. Each enable hides all panels, opens the
 * selected one, and subscribes to toggle changes after 0.1 seconds. Disabling the window
 * unsubscribes. Panel 0 becomes visible only after the server returns friends' online status.
 */
using System.Collections;
using UnityEngine;
using Tarneeb.Data;
using Tarneeb.Server;

namespace Tarneeb.MainMenu.Friends
{
    public class FriendWindow : Window
    {
        [SerializeField] private GameObject[] AllWindow;
        [SerializeField] private tk2dUIToggleButtonGroup Panel;

        private void OnEnable()
        {
            HideActive();
            OpenNewWindow();
            StartCoroutine(AddListeners());
        }

        private IEnumerator AddListeners()
        {
            yield return new WaitForSeconds(.1f);
            Panel.OnChange += OpenNewWindow;
            
        }
        private void OnDisable()
        {
            Panel.OnChange -= OpenNewWindow;
        }

        private void OpenNewWindow()
        {
            // Reselecting the panel already shown does nothing, so its status request is not
            // repeated.
            if (AllWindow[Panel.SelectedIndex].activeSelf)
                return;
            HideActive();
            if (Panel.SelectedIndex == 0)
                ServerData.Instance.GetFriendOnlineStatus(() =>
                {
                    // The index is read again when the reply arrives, so a panel selected in the
                    // meantime is the one that gets shown.
                    AllWindow[Panel.SelectedIndex].SetActive(true);
                });
            else
                AllWindow[Panel.SelectedIndex].SetActive(true);
        }
        
        private void HideActive()
        {
            foreach (GameObject t in AllWindow)
            {
                if (t.activeSelf)
                    t.SetActive(false);
            }
        }
    }
}
