/*
 * Five power-up keys, PW0 to PW4, whose names match their values 0 to 4; None is 5.
 */
namespace Tarneeb.Enums
{
    public enum PowerUp
    {
        PW0,
        PW1,
        PW2,
        PW3,
        PW4,
        None
    }
}
