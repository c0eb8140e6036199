using System;
using Tarneeb.Utils;
using UnityEngine;

namespace Tarneeb.Notification
{
    /// <summary>
    /// Base pop-up. The buttons report 1, 0 or 2 to NextAction after the window has hidden itself
    /// (the action is taken first, as hiding may show the next queued notice in this window).
    /// </summary>
    public class NotificationWindow : MonoBehaviour
    {
        protected Action<int> NextAction;

        public virtual void ShowMe<T>(T data)
        {
        }

        void Button()
        {
            Action<int> next = NextAction;
            HideMe();
            ActionHelper.CallAction(next, 1);
        }

        void Button1()
        {
            Action<int> next = NextAction;
            HideMe();
            ActionHelper.CallAction(next, 0);
        }

        void ButtonClose()
        {
            Action<int> next = NextAction;
            HideMe();
            ActionHelper.CallAction(next, 2);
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
