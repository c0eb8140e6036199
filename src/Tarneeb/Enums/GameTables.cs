/*
 * Table keys T1 to T6 take values 0 to 5; basicTutorial, Turbo and None take 6 to 8.
 */
namespace Tarneeb.Enums
{
    public enum GameTables
    {
        T1,
        T2,
        T3,
        T4,
        T5,
        T6,
        basicTutorial,
        Turbo,
        None
    }


}
