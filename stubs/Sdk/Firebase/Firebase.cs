// Stand-in for Firebase and Firebase.Messaging (Firebase Unity SDK, old static API): the
// dependency check succeeds, and each TokenReceived handler gets the token "standin-token" once,
// on the next frame; no message is ever received. Prints what it is given.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public sealed class FirebaseApp
    {
        public static DependencyStatus CheckDependencies()
        {
            Debug.Log("Firebase> CheckDependencies Available");
            return DependencyStatus.Available;
        }

        public static Task FixDependenciesAsync()
        {
            return Task.CompletedTask;
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessage
    {
        public string From { get; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; }
    }

    public class TokenReceivedEventArgs : EventArgs
    {
        internal TokenReceivedEventArgs(string token) { Token = token; }

        public string Token { get; }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add { SdkLoop.Post(() => value(null, new TokenReceivedEventArgs("standin-token"))); }
            remove { }
        }

        public static void Subscribe(string topic)
        {
            Debug.Log("Firebase> Subscribe " + topic);
        }
    }
}
