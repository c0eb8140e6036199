/*
 * Twenty-two hair keys, H1 to H22, valued 0 to 21, with None at 22 closing the list.
 */
namespace Tarneeb.Enums
{
    public enum Hairs
    {
        H1,
        H2,
        H3,
        H4,
        H5,
        H6,
        H7,
        H8,
        H9,
        H10,
        H11,
        H12,
        H13,
        H14,
        H15,
        H16,
        H17,
        H18,
        H19,
        H20,
        H21,
        H22,
        None
    }
}
