namespace Tarneeb.Enums
{
    /// <summary>
    /// Avatar accessories A1 to A10, counted from 1 as ShowPlayersCustomization keys them. None
    /// marks no item chosen and stays last.
    /// </summary>
    public enum Accessories
    {
        A1 = 1,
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
