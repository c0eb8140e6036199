using System;
using UnityEngine;

namespace Tarneeb.Gestures
{
    /// <summary>
    /// Reads one swipe from the mouse/touch (button 0 down, then up) and reports its direction to
    /// every observer subscribed to OnGesture. The longer axis of the movement decides the
    /// direction; a movement shorter than minSwipeLength is reported as NONE.
    /// </summary>
    public class GesturesManager : MonoBehaviour, IGestureNotifier
    {
        public static event Action<GestureDirection> OnGesture;

        [SerializeField]
        private float minSwipeLength = 50f;

        private Vector3 startPosition;
        private GestureDirection direction = GestureDirection.NONE;

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                startPosition = Input.mousePosition;
            }

            if (Input.GetMouseButtonUp(0))
            {
                direction = GetDirection(Input.mousePosition.x - startPosition.x, Input.mousePosition.y - startPosition.y);
                NotifyGestureObserver();
            }
        }

        /// <summary>
        /// Screen y grows upward, so a positive dy is UP.
        /// </summary>
        private GestureDirection GetDirection(float dx, float dy)
        {
            if (Math.Abs(dx) < minSwipeLength && Math.Abs(dy) < minSwipeLength)
            {
                return GestureDirection.NONE;
            }

            if (Math.Abs(dx) > Math.Abs(dy))
            {
                return dx > 0 ? GestureDirection.RIGHT : GestureDirection.LEFT;
            }

            return dy > 0 ? GestureDirection.UP : GestureDirection.DOWN;
        }

        public void NotifyGestureObserver()
        {
            if (OnGesture != null)
            {
                OnGesture(direction);
            }
        }
    }
}
