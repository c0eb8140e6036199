/*
 * Source side of gesture observation. Its single method passes no direction itself.
 */
namespace Tarneeb.Gestures
{
    public interface IGestureNotifier
    {
        void NotifyGestureObserver();
    }
}
