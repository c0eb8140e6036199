namespace Tarneeb.Enums
{
    /// <summary>
    /// Avatar accessories A1 to A10. None marks no item chosen and stays last.
    /// </summary>
    public enum Accessories
    {
        A1,
        A2,
        A3,
        A4,
        A5,
        A6,
        A7,
        A8,
        A9,
        A10,
        None
    }
}
