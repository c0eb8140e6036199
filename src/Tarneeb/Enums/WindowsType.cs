/*
 * Window identifiers from Settings at 0 to PlayerList at 11, with None at 12 as the final member.
 */
namespace Tarneeb.Enums
{
    public enum WindowsType
    {
        Settings,
        Achievements,
        Mail,
        DayliReward,
        DailyChallenge,
        Profile,
        Leaderboard,
        Friend,
        FriendProfile,
        FindingPlayers,
        AddPlayersToTable,
        PlayerList,
        None
    }
}
