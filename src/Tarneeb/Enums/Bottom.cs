/*
 * Twenty-four bottom keys, B1 to B24. Values start at 0, so B1 is 0, B24 is 23 and None is 24.
 */
namespace Tarneeb.Enums
{
    public enum Bottom
    {
        B1,
        B2,
        B3,
        B4,
        B5,
        B6,
        B7,
        B8,
        B9,
        B10,
        B11,
        B12,
        B13,
        B14,
        B15,
        B16,
        B17,
        B18,
        B19,
        B20,
        B21,
        B22,
        B23,
        B24,
        None
    }
}
