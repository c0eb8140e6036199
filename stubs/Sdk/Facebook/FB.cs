// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the Facebook sign-in, share and
// game-request service is not rebuilt. Each call prints what it is asked and answers at once:
// a share is cancelled and no one is invited; before Init the answer is an error.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface IShareResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
        IEnumerable<string> To { get; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            Console.WriteLine("FB> Init");
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        /// <summary>Share dialog for a link with its title and description.</summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null,
            FacebookDelegate<IShareResult> callback = null)
        {
            Console.WriteLine("FB> ShareLink " + contentURL + " | " + contentTitle + " | " + contentDescription);
            if (callback != null) callback(new Result());
        }

        /// <summary>Game-request (invite) dialog; the result names the friends invited.</summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            Console.WriteLine("FB> AppRequest " + message);
            if (callback != null) callback(new Result());
        }

        private class Result : IShareResult, IAppRequestResult
        {
            public string Error { get; } = IsInitialized ? null : "FB.Init has not been called";
            public bool Cancelled { get { return Error == null; } }
            public IEnumerable<string> To { get; } = new List<string>();
        }
    }
}
