using System;
using Tarneeb.Utils;
using UnityEngine;

namespace Tarneeb.Notification
{
    /// <summary>
    /// Base pop-up. The buttons report 1, 0 or 2 to NextAction after the window has hidden itself.
    /// </summary>
    public class NotificationWindow : MonoBehaviour
    {
        protected Action<int> NextAction;

        public virtual void ShowMe<T>(T data)
        {
        }

        void Button()
        {
            HideMe();
            ActionHelper.CallAction(NextAction, 1);
        }

        void Button1()
        {
            HideMe();
            ActionHelper.CallAction(NextAction, 0);
        }

        void ButtonClose()
        {
            HideMe();
            ActionHelper.CallAction(NextAction, 2);
        }

        /// <summary>
        /// Hiding always asks the manager to open the next queued notification, whichever path
        /// closed the window.
        /// </summary>
        public void HideMe()
        {
            gameObject.SetActive(false);
            NotifacationMeneger.Instance.TryOpenNextNotification(true);
        }

    }
}
