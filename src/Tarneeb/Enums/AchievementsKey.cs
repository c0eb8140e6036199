/*
 * Lists achievement keys in three numbered tiers per prefix, with None last. Values run from 0, so
 * None equals 21.
 */
namespace Tarneeb.Enums
{
    public enum AchievementsKey
    {
        EC_1,
        EC_2,
        EC_3,

        HS_1,
        HS_2,
        HS_3,

        LW_1,
        LW_2,
        LW_3,

        MSC_1,
        MSC_2,
        MSC_3,

        PH_1,
        PH_2,
        PH_3,

        PU_1,
        PU_2,
        PU_3,

        WW_1,
        WW_2,
        WW_3,

        None
    }

}
