/*
 * Shortage errors for soft, hard and swag amounts, numbered 0 to 2.
 */
namespace Tarneeb.Enums
{
    public enum ErrorType
    {
        NotEnoughSoft,
        NotEnoughHard,
        NotEnoughSwag
    }
}
