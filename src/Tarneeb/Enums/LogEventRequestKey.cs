namespace Tarneeb.Enums
{
    /// <summary>
    /// Categories for logged friend events, split between answers to requests and the requests
    /// themselves.
    /// </summary>
    public enum LogEventRequestKey
    {
        /// <summary>
        /// ACCEPT and REJECT
        /// </summary>
        Friend,
        /// <summary>
        /// SEND or CHALANGE
        /// </summary>
        FriendRequest,
    }
}
