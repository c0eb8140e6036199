namespace Tarneeb.Enums
{
    /// <summary>
    /// Button indexes of the notification window.
    /// </summary>
    public enum ConstButtonsIndex
    {
        /// <summary>
        /// The lone button that just closes the notice.
        /// </summary>
        Ok = 2
    }
}
