/*
 * Decides which notification window is open, with at most one open at a time. General
 * notifications go onto a stack, while new level and invite data each sit in a single slot that a
 * newer call overwrites. TryOpenNextNotification opens the first available item in the order
 * stack, level, invite. Once a window is open, the next item opens only when it is called with
 * reopen true. The mask methods switch the window library's mask object on and off.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tarneeb.Notification
{
    public class NotifacationMeneger : MonoBehaviour
    {
        public static NotifacationMeneger Instance;

        private NewLvlNotificationData _newLvlNotificationData;
        private InviteNotificationData _inviteNotificationData;

        /// <summary>
        /// A stack, not a queue: pushing A and then B shows B first.
        /// </summary>
        private readonly Stack<NotificationData> _notificationWindowsData = new Stack<NotificationData>();

        private bool _notificationActive;

        private void Awake()
        {
            if (Instance == null || Instance != this)
            {
                Instance = gameObject.GetComponent<NotifacationMeneger>();
            }
        }

        public void ShowNotification(NotificationData data)
        {
            _notificationWindowsData.Push(data);

            TryOpenNextNotification(false);
        }

        public void ShowNewLevelNotification(NewLvlNotificationData newLvlNotificationData)
        {
            _newLvlNotificationData = newLvlNotificationData;

            TryOpenNextNotification(false);
        }

        public void ShowInviteNotification(InviteNotificationData inviteNotificationData)
        {
            _inviteNotificationData = inviteNotificationData;

            TryOpenNextNotification(false);
        }

        public void ShowMask()
        {
            NotificationWindowsLibrary.Instance._mask.SetActive(true);
        }

        public void HideMask()
        {
            NotificationWindowsLibrary.Instance._mask.SetActive(false);
        }

        public void TryOpenNextNotification(bool reopen)
        {
            // While a window is open, new items only wait. Passing reopen true skips this check
            // and clears the flag, for example after the current window closes.
            if (_notificationActive && !reopen)
            {
                return;
            }

            // If nothing is left the flag stays false, so the next Show call opens its item right
            // away.
            _notificationActive = false;

            if (0 != _notificationWindowsData.Count)
            {
                _notificationActive = true;
                NotificationWindowsLibrary.Instance._noImgOkNo.ShowMe(_notificationWindowsData.Pop());

                return;
            }

            if (null != _newLvlNotificationData)
            {
                _notificationActive = true;
                NotificationWindowsLibrary.Instance._newLevel.ShowMe(_newLvlNotificationData);
                // The slot is emptied once shown, so the same data does not open twice.
                _newLvlNotificationData = null;
                return;
            }

            if (null != _inviteNotificationData)
            {
                _notificationActive = true;
                NotificationWindowsLibrary.Instance._invite.ShowMe(_inviteNotificationData);
                _inviteNotificationData = null;
            }
        }
    }
}
