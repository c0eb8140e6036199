/*
 * Server field keys. None comes first here with value 0, so it is the default.
 */
namespace Tarneeb.Enums
{
    public enum SetServerDataKey
    {
        None,
        Country,
        Sex,
        Nickname,
        DataTutorial,
        LVLOpenTutorial,
        Music,
        Sound
    }
}
