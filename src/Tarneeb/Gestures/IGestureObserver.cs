namespace Tarneeb.Gestures
{
    /// <summary>
    /// Observer side: ReactOnGesture receives a GestureDirection, which may be NONE.
    /// </summary>
    public interface IGestureObserver
    {
        void ReactOnGesture(GestureDirection direction);
    }
}
