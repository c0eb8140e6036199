/*
 * Six hair colour keys: HC1 is 0, HC6 is 5 and None is 6.
 */
namespace Tarneeb.Enums
{
    public enum HairsColors
    {
        HC1,
        HC2,
        HC3,
        HC4,
        HC5,
        HC6,
        None
    }
}
