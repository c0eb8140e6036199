/*
 * Two currency kinds with no None member, so Coins, at 0, is the default.
 */
namespace Tarneeb.Enums
{
    public enum typeCurrecncy
    {
        Coins,
        Diamonds
    }
}
