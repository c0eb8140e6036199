// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): the Facebook sign-in, share and
// game-request service is not rebuilt. Each call prints what it is asked and answers at once that
// nothing was shared and no one was invited.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        /// <summary>Share dialog; callback(true) when the post was shared.</summary>
        public static void ShareLink(string contentTitle, string contentDescription, Action<bool> callback)
        {
            Console.WriteLine("FB> ShareLink " + contentTitle + " | " + contentDescription);
            if (callback != null) callback(false);
        }

        /// <summary>Game-request (invite) dialog; callback gets the ids of the friends invited.</summary>
        public static void AppRequest(string message, Action<IList<string>> callback)
        {
            Console.WriteLine("FB> AppRequest " + message);
            if (callback != null) callback(new List<string>());
        }
    }
}
