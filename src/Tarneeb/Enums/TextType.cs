/*
 * Text kinds: Normal is 0, Button is 1 and None is 2.
 */
namespace Tarneeb.Enums
{
    public enum TextType
    {
        Normal,
        Button,
        None
    }
}
