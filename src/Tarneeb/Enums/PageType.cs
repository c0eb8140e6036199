/*
 * Page identifiers from MainMenu at 0 to CustomizeScreenShot at 5, with None at 6.
 */
namespace Tarneeb.Enums
{
    public enum PageType
    {
        MainMenu,
        Shop,
        Customize,
        QuickPlay,
        CreateTable,
        CustomizeScreenShot,
        None
    }
}
