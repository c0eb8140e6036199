/*
 * Pairs global, local and friends boards with a total or weekly period; None is last.
 */
namespace Tarneeb.Enums
{
    public enum LeaderboardsSC
    {
        GlobalTotal,
        GlobalWeekly,

        LocalTotal,
        LocalWeekly,

        FriendsWeekly,
        FriendsTotal,
        None
    }
}
