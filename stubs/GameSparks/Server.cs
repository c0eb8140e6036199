// Stand-in for the GameSparks backend (the game's cloud server), which cannot be had here. It is
// not rebuilt: each request is printed and answered with a stored reply, and pushed messages are
// raised from JSON when the player or a test says so.
//
// Reply files (folder RepliesFolder; default "replies" next to Stubs.dll, env GS_REPLIES):
//   <RequestType>.json                      e.g. AccountDetailsRequest.json
//   <RequestType>.<eventKey>.json           LogEventRequest / LogChallengeEventRequest
//   <RequestType>.<eventKey>.<Key>.json     tried first when the request has a "Key" attribute
//                                           (e.g. LogEventRequest.FriendMainDetalis.Friend.json)
// A file holds the response body in the SDK's JSON shape, only the fields the code reads:
//   {"displayName":"...", "scriptData":{...}}; an error reply is {"error":{...}}.
// No stored reply (or Offline) gives an error reply. Push samples live in push/ under the folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using GameSparks.Api.Messages;
using GameSparks.Core;

namespace GameSparks.StandIn
{
    /// <summary>Control of the server stand-in, for the player and the tests.</summary>
    public static class Server
    {
        private static readonly Dictionary<string, string> Overrides = new Dictionary<string, string>();
        private static readonly List<KeyValuePair<int, Action>> Queue = new List<KeyValuePair<int, Action>>();

        private static readonly Dictionary<string, Action<GSData>> Messages = new Dictionary<string, Action<GSData>>
        {
            { "ScriptMessage", d => Raise(ScriptMessage.Listener, new ScriptMessage(d)) },
            { "ChallengeStartedMessage", d => Raise(ChallengeStartedMessage.Listener, new ChallengeStartedMessage(d)) },
            { "ChallengeDrawnMessage", d => Raise(ChallengeDrawnMessage.Listener, new ChallengeDrawnMessage(d)) },
            { "ChallengeChatMessage", d => Raise(ChallengeChatMessage.Listener, new ChallengeChatMessage(d)) },
            { "MatchFoundMessage", d => Raise(MatchFoundMessage.Listener, new MatchFoundMessage(d)) },
            { "MatchNotFoundMessage", d => Raise(MatchNotFoundMessage.Listener, new MatchNotFoundMessage(d)) },
            { "MatchUpdatedMessage", d => Raise(MatchUpdatedMessage.Listener, new MatchUpdatedMessage(d)) },
            { "UploadCompleteMessage", d => Raise(UploadCompleteMessage.Listener, new UploadCompleteMessage(d)) },
        };

        /// <summary>Folder of the stored replies.</summary>
        public static string RepliesFolder { get; set; } = DefaultFolder();

        /// <summary>Keeps GS.Available false (env GS_OFFLINE=1); requests get error replies.</summary>
        public static bool Offline { get; set; } = DefaultOffline();

        /// <summary>Each request sent, as "&lt;RequestType&gt; &lt;json&gt;".</summary>
        public static List<string> Sent { get; } = new List<string>();

        /// <summary>Set by the DefaultPlatform component while it runs.</summary>
        internal static bool PlatformStarted;

        /// <summary>Answers requestType (with eventKey, or null) with json instead of the stored file; null json removes it.</summary>
        public static void Reply(string requestType, string eventKey, string json)
        {
            string name = eventKey == null ? requestType : requestType + "." + eventKey;
            if (json == null) { Overrides.Remove(name); } else { Overrides[name] = json; }
        }

        /// <summary>
        /// Raises messageType's Listener with the message read from json. json may also name a
        /// file: as given, or under push/ in the replies folder.
        /// </summary>
        public static void Push(string messageType, string json)
        {
            if (!json.TrimStart().StartsWith("{"))
            {
                json = File.ReadAllText(File.Exists(json) ? json : Path.Combine(RepliesFolder, "push", json));
            }
            Action<GSData> raise;
            if (!Messages.TryGetValue(messageType, out raise)) { throw new ArgumentException("No such message: " + messageType); }
            GSObject message = Parse(json);
            Console.WriteLine("GS< " + messageType + " " + message.JSON);
            raise(message);
        }

        /// <summary>Forgets sent requests, overrides and undelivered replies; settings go back to their defaults.</summary>
        public static void Reset()
        {
            Sent.Clear();
            Overrides.Clear();
            Queue.Clear();
            PlatformStarted = false;
            RepliesFolder = DefaultFolder();
            Offline = DefaultOffline();
        }

        /// <summary>Prints and records the request, and queues its reply for a later frame.</summary>
        internal static void Send(string requestType, GSRequestData request, Action<GSObject> deliver)
        {
            string json = request.JSON;
            Console.WriteLine("GS> " + requestType + " " + json);
            Sent.Add(requestType + " " + json);
            GSObject reply = Parse(Offline ? Error("offline") : FindReply(requestType, request));
            Queue.Add(new KeyValuePair<int, Action>(UnityEngine.Time.frameCount, () => deliver(reply)));
        }

        /// <summary>Called once a frame by DefaultPlatform: delivers the replies queued in earlier frames.</summary>
        internal static void Update()
        {
            int now = UnityEngine.Time.frameCount;
            int i;
            while ((i = Queue.FindIndex(q => q.Key < now)) >= 0)
            {
                Action deliver = Queue[i].Value;
                Queue.RemoveAt(i);
                deliver();
            }
        }

        private static string FindReply(string requestType, GSData request)
        {
            var names = new List<string>();
            string eventKey = request.GetString("eventKey");
            if (eventKey == null) { names.Add(requestType); }
            else
            {
                string key = request.GetString("Key");
                if (key != null) { names.Add(requestType + "." + eventKey + "." + key); }
                names.Add(requestType + "." + eventKey);
            }
            foreach (string name in names)
            {
                string json;
                if (Overrides.TryGetValue(name, out json)) { return json; }
                string path = Path.Combine(RepliesFolder, name + ".json");
                if (File.Exists(path)) { return File.ReadAllText(path); }
            }
            return Error("no stored reply " + names[names.Count - 1]);
        }

        private static string Error(string text)
        {
            return new JsonObject { ["error"] = new JsonObject { ["standIn"] = text } }.ToJsonString();
        }

        private static GSObject Parse(string json)
        {
            return new GSObject(JsonNode.Parse(json).AsObject());
        }

        private static void Raise<T>(Action<T> listener, T message)
        {
            if (listener != null) { listener(message); }
        }

        private static string DefaultFolder()
        {
            return Environment.GetEnvironmentVariable("GS_REPLIES")
                ?? Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "replies");
        }

        private static bool DefaultOffline()
        {
            return Environment.GetEnvironmentVariable("GS_OFFLINE") == "1";
        }
    }
}
