namespace Tarneeb.Enums
{
    /// <summary>
    /// -BE - booster energy
    /// -BC - booster card
    /// -BA - booster accessories
    /// </summary>
    public enum Boosters
    {
        /// <summary>
        /// Energy boosters come first, then card boosters, then accessory boosters, as listed
        /// above.
        /// </summary>
        BE1,
        BE2,
        BE3,
        BE4,
        BC1,
        BC2,
        BC3,
        BC4,
        BA1,
        BA2,
        BA3,
        BA4,
        BA5,
        BA6,
        BA7,
        BA8,
        /// <summary>
        /// None closes the list, so new boosters belong before it.
        /// </summary>
        None
    }
}
