// Stand-in for GameSparks.Core (GameSparks Unity SDK) and its global GameSparksSettings asset:
// the data wrappers, the typed request and response bases and GS.Available. Data is kept as
// System.Text.Json nodes; requests go to the server stand-in (GameSparks.StandIn.Server).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameSparks.Core
{
    /// <summary>Read access to a JSON object. Getters answer null when the key is absent or of another kind.</summary>
    public class GSData
    {
        internal readonly JsonObject Node;

        public GSData() : this(new JsonObject()) { }

        public GSData(JsonObject node)
        {
            Node = node ?? new JsonObject();
        }

        public string JSON { get { return Node.ToJsonString(); } }

        public override string ToString() { return JSON; }

        public string GetString(string key)
        {
            return Node[key] is JsonValue v && v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : null;
        }

        public int? GetInt(string key) { return (int?)GetNumber(key); }
        public long? GetLong(string key) { return (long?)GetNumber(key); }
        public float? GetFloat(string key) { return (float?)GetNumber(key); }
        public double? GetDouble(string key) { return GetNumber(key); }

        public bool? GetBoolean(string key)
        {
            if (!(Node[key] is JsonValue v)) { return null; }
            var kind = v.GetValueKind();
            return kind == JsonValueKind.True ? true : kind == JsonValueKind.False ? false : (bool?)null;
        }

        public GSData GetGSData(string key)
        {
            return Node[key] is JsonObject o ? new GSData(o) : null;
        }

        public List<GSData> GetGSDataList(string key)
        {
            return Node[key] is JsonArray a ? a.OfType<JsonObject>().Select(o => new GSData(o)).ToList() : null;
        }

        public List<string> GetStringList(string key)
        {
            return Node[key] is JsonArray a ? a.Select(n => n is JsonValue v && v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : null).ToList() : null;
        }

        public List<int> GetIntList(string key)
        {
            return Node[key] is JsonArray a ? a.Select(n => (int)(Number(n) ?? 0)).ToList() : null;
        }

        private double? GetNumber(string key) { return Number(Node[key]); }

        private static double? Number(JsonNode n)
        {
            // Read from the JSON text, so parsed and added numbers behave alike.
            return n is JsonValue v && v.GetValueKind() == JsonValueKind.Number
                ? double.Parse(v.ToJsonString(), CultureInfo.InvariantCulture) : (double?)null;
        }
    }

    /// <summary>Data that a request carries; the Add methods return this for chaining.</summary>
    public class GSRequestData : GSData
    {
        public GSRequestData() { }
        public GSRequestData(JsonObject node) : base(node) { }

        public GSRequestData AddString(string paramName, string value) { return Put(paramName, value); }
        public GSRequestData AddNumber(string paramName, long value) { return Put(paramName, value); }
        public GSRequestData AddBoolean(string paramName, bool value) { return Put(paramName, value); }
        public GSRequestData AddObject(string paramName, GSData value) { return Put(paramName, value == null ? null : value.Node.DeepClone()); }

        public GSRequestData AddStringList(string paramName, List<string> value)
        {
            return Put(paramName, value == null ? null : new JsonArray(value.Select(s => (JsonNode)s).ToArray()));
        }

        private GSRequestData Put(string key, JsonNode value)
        {
            Node[key] = value;
            return this;
        }
    }

    /// <summary>A whole request or response body.</summary>
    public class GSObject : GSRequestData
    {
        public GSObject() { }
        public GSObject(JsonObject node) : base(node) { }
    }

    /// <summary>A list in a response, each entry wrapped in its typed view.</summary>
    public class GSEnumerable<T> : IEnumerable<T>
    {
        private readonly List<GSData> _items;
        private readonly Func<GSData, T> _wrap;

        public GSEnumerable(List<GSData> items, Func<GSData, T> wrap)
        {
            _items = items ?? new List<GSData>();
            _wrap = wrap;
        }

        public IEnumerator<T> GetEnumerator() { return _items.Select(_wrap).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>Typed view of a response (or pushed message) body.</summary>
    public class GSTypedResponse
    {
        protected readonly GSData response;

        public GSTypedResponse(GSData data)
        {
            response = data ?? new GSData();
        }

        public GSData BaseData { get { return response; } }
        public bool HasErrors { get { return response.Node.ContainsKey("error"); } }
        public GSData Errors { get { return response.GetGSData("error"); } }
        public GSData ScriptData { get { return response.GetGSData("scriptData"); } }
        public string JSONString { get { return response.JSON; } }
        public IDictionary<string, object> JSONData { get { return JsonSerializer.Deserialize<Dictionary<string, object>>(response.JSON); } }

        protected GSEnumerable<T> ListOf<T>(string key, Func<GSData, T> wrap)
        {
            return new GSEnumerable<T>(response.GetGSDataList(key), wrap);
        }
    }

    /// <summary>
    /// Base of every request. The request type names the reply the server stand-in gives; the
    /// callback gets the typed response on a later frame.
    /// </summary>
    public class GSTypedRequest<TRequest, TResponse>
        where TRequest : GSTypedRequest<TRequest, TResponse>
        where TResponse : GSTypedResponse
    {
        protected readonly GSRequestData request = new GSRequestData();
        private readonly string _requestType;

        public GSTypedRequest(string requestType)
        {
            _requestType = requestType;
        }

        protected virtual GSTypedResponse BuildResponse(GSObject response)
        {
            return (GSTypedResponse)Activator.CreateInstance(typeof(TResponse), (GSData)response);
        }

        public void Send(Action<TResponse> callback)
        {
            StandIn.Server.Send(_requestType, request, reply =>
            {
                var typed = (TResponse)BuildResponse(reply);
                if (callback != null) { callback(typed); }
            });
        }
    }

    /// <summary>Connection state of the SDK.</summary>
    public static class GS
    {
        /// <summary>True once the platform component has started, unless the stand-in is set offline.</summary>
        public static bool Available { get { return StandIn.Server.PlatformStarted && !StandIn.Server.Offline; } }
    }
}

/// <summary>Stand-in for the SDK's settings asset; only the preview flag is read.</summary>
public class GameSparksSettings : UnityEngine.ScriptableObject
{
    public static bool PreviewBuild { get; set; }
}
