/*
 * Twenty-four top keys, T1 to T24, valued 0 to 23, with None at 24; Bottom has the same count.
 */
namespace Tarneeb.Enums
{
    public enum Top
    {
        T1,
        T2,
        T3,
        T4,
        T5,
        T6,
        T7,
        T8,
        T9,
        T10,
        T11,
        T12,
        T13,
        T14,
        T15,
        T16,
        T17,
        T18,
        T19,
        T20,
        T21,
        T22,
        T23,
        T24,
        None
    }
}
