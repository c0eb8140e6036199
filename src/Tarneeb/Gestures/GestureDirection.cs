/*
 * Four gesture directions, UP to RIGHT, take values 0 to 3, then NONE is 4.
 */
namespace Tarneeb.Gestures
{
    public enum GestureDirection
    {
        UP,
        DOWN,
        LEFT,
        RIGHT,
        NONE,
    }
}
