// Stand-in for the Adjust SDK (attribution analytics): tracked events are printed; AdjustUtils gives
// the keys and helpers the session classes in src/com/adjust/sdk use, JSON parsing handed on to
// Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        public readonly string eventToken;
        public AdjustEvent(string eventToken) { this.eventToken = eventToken; }
    }

    public static class Adjust
    {
        /// <summary>
        /// Only prints the token to the console; the real Adjust SDK queues the event and sends it
        /// to Adjust's servers.
        /// </summary>
        public static void trackEvent(AdjustEvent adjustEvent) => Console.WriteLine("Adjust event: " + adjustEvent.eventToken);
    }

    /// <summary>A parsed JSON value.</summary>
    public class JSONNode
    {
        internal readonly JToken token;
        internal JSONNode(JToken token) { this.token = token; }
        public JSONClass AsObject => token as JObject != null ? new JSONClass((JObject)token) : null;
        public JSONNode this[string key] => token is JObject o && o[key] != null ? new JSONNode(o[key]) : null;
        public string Value => token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
    }

    public class JSONClass : JSONNode
    {
        internal JSONClass(JObject o) : base(o) { }
        internal JObject Obj => (JObject)token;
    }

    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try { return new JSONNode(JToken.Parse(json)); }
            catch (JsonReaderException) { return null; }
        }
    }

    public static class AdjustUtils
    {
        public const string KeyAdid = "adid";
        public const string KeyMessage = "message";
        public const string KeyTimestamp = "timestamp";
        public const string KeyWillRetry = "willRetry";
        public const string KeyJsonResponse = "jsonResponse";

        public static string TryGetValue(Dictionary<string, string> map, string key) => map.TryGetValue(key, out var v) ? v : null;

        public static string GetJsonString(JSONNode node, string key) => node[key]?.Value;

        public static void WriteJsonResponseDictionary(JSONClass obj, Dictionary<string, object> output)
        {
            foreach (var p in obj.Obj.Properties())
                output[p.Name] = p.Value is JObject o ? ToDictionary(o) : p.Value.Type == JTokenType.String ? (object)(string)p.Value : p.Value.ToString(Formatting.None);
        }

        static Dictionary<string, object> ToDictionary(JObject o)
        {
            var d = new Dictionary<string, object>();
            WriteJsonResponseDictionary(new JSONClass(o), d);
            return d;
        }

        public static string GetJsonResponseCompact(Dictionary<string, object> dictionary) =>
            dictionary == null ? "" : JsonConvert.SerializeObject(dictionary, Formatting.None);
    }
}
