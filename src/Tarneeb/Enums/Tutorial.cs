/*
 * Declares tutorial keys and tutorial window ids. Only TutorialWindow ends with None, so the
 * default value of TutorialKey is AvatarQuick.
 */
namespace Tarneeb.Enums
{
    public enum TutorialKey
    {
        AvatarQuick,
        Booster,
        LogFB,
        PowerUp,
        SWAG,
        FirstUserMenu,
        Notification
    }

    public enum TutorialWindow
    {
        MeinFirst,
        Customize,
        QuickPlay,
        MainBooster,
        CustomizeBooster,
        Facebook,
        NotificationPermission,
        None
    }
}
