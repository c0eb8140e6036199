/*
 * One key for each prefix used in AchievementsKey, with None last at 7.
 */
namespace Tarneeb.Enums
{
    public enum GrandAchievementsKey
    {
        EC,
        HS,
        LW,
        MSC,
        PH,
        PU,
        WW,
        None
    }
}
