using UnityEngine;

namespace Tarneeb.Notification
{
    /// <summary>
    /// Scene-wide access to the notification window prefabs through a single static Instance.
    /// </summary>
    public class NotificationWindowsLibrary : MonoBehaviour
    {
        public static NotificationWindowsLibrary Instance;
        public NotificationWindow _noImgOkNo;
        public NotificationWindow _invite;
        public NotificationWindow _newLevel;
        public GameObject _mask;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = GetComponent<NotificationWindowsLibrary>();
            }
            else
            {
                // Only this component is destroyed for a second instance; its GameObject stays.
                Destroy(this);
            }
        }
    

        /// <summary>
        /// Only the copy that is Instance clears it; a second copy rejected in Awake leaves it.
        /// </summary>
        void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }
    }
}
