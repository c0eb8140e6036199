/*
 * Video ad reward kinds. None is listed first, which makes it the default value.
 */
namespace Tarneeb.Enums
{
    public enum VideoAdsType
    {
        None,
        FreeBoost,
        FreeCoins,
        InsufficientCoins,
        FacebookFriendsGifts,
        FreePowerups,
        GiftAdsReward

    }

    
}
