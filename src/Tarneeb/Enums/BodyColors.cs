/*
 * Six body colour keys, BC1 at 0 to BC6 at 5, then None at 6.
 */
namespace Tarneeb.Enums
{
    public enum BodyColors
    {
        BC1,
        BC2,
        BC3,
        BC4,
        BC5,
        BC6,
        None
    }
}
