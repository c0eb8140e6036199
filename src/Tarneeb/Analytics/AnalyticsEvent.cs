namespace Tarneeb.Analytics
{
    /// <summary>
    /// Names of events passed to analytics. None is the last member and stands for no event.
    /// </summary>
    public enum AnalyticsEvent
    {
        GuestLogin,
        FacebookLogin,

        /// <summary>
        /// The window and page events carry the page name as their value, per the inline notes.
        /// </summary>
        OpenWindow,//Page name
        CloseWindow,//Page name
        WindowSpentTime,//Page name

        OpenPage,//Page name
        ClosePage,//Page name
        PageSpentTime,//Page name

        OpenTable,

        AdClicked,
        AdClosed,

        WatchVideoClicked,

        Purchase,

        None
    }
}
