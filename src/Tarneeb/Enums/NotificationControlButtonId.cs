namespace IXVANOR_Core.Scripts.Network.Data
{
    /// <summary>
    /// Answers of the notification buttons as NotificationWindow reports them (Button1 0, Button 1,
    /// ButtonClose 2); the same numbers pick the buttons shown.
    /// </summary>
    public enum NotificationControlButtonId
    {
        kControlButtonIDNo = 0,
        kControlButtonIDYes = 1,
        kControlButtonIDExit = 2
    }
}
