/*
 * Coin packs (Soft, values 0 to 5) come before diamond packs (Hard, 6 to 11), each sized very
 * small to cool; None is 12.
 */
namespace Tarneeb.Enums
{
    public enum CurrencyPackType
    {
        //Coins
        SoftVerySmall,
        SoftSmall,
        SoftMedium,
        SoftBig,
        SoftVeryBig,
        SoftCool,
        //Diamonds
        HardVerySmall,
        HardSmall,
        HardMedium,
        HardBig,
        HardVeryBig,
        HardCool,
        None
    }
}
