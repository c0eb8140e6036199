namespace Tarneeb.Enums
{
    /// <summary>
    /// Avatar shoes S1 to S10. None marks no item chosen and stays last.
    /// </summary>
    public enum Shoes
    {
        S1,
        S2,
        S3,
        S4,
        S5,
        S6,
        S7,
        S8,
        S9,
        S10,
        None
    }
}
