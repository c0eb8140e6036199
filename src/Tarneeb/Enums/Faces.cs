namespace Tarneeb.Enums
{
    /// <summary>
    /// Avatar faces F1 to F10. None marks no item chosen and stays last.
    /// </summary>
    public enum Faces
    {
        F1,
        F2,
        F3,
        F4,
        F5,
        F6,
        F7,
        F8,
        F9,
        F10,
        None
    }
}
