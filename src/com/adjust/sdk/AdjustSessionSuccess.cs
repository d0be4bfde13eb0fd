/*
 * Holds the details of a successful session: the adid, message, timestamp, and the response JSON
 * turned into a dictionary. It is built from a key map or from a whole JSON string. It mirrors the
 * failure type, but has no retry flag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.adjust.sdk {
public class AdjustSessionSuccess {
    public AdjustSessionSuccess() { }

    public AdjustSessionSuccess(Dictionary<string, string> sessionSuccessDataMap) {
        // With a null map, every property stays null.
        if (sessionSuccessDataMap == null) {
            return;
        }

        Adid = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyAdid);
        Message = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyMessage);
        Timestamp = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyTimestamp);

        string jsonResponseString = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyJsonResponse);
        // The response text is parsed separately from the map. JsonResponse is created only when
        // that text parses to a JSON object.
        JSONNode jsonResponseNode = JSON.Parse(jsonResponseString);
        if (jsonResponseNode != null && jsonResponseNode.AsObject != null) {
            this.JsonResponse = new Dictionary<string, object>();
            AdjustUtils.WriteJsonResponseDictionary(jsonResponseNode.AsObject, this.JsonResponse);
        }
    }

    public AdjustSessionSuccess(string jsonString) {
        // If the outer JSON fails to parse, the object is left with all properties null.
        var rootNode = JSON.Parse(jsonString);
        if (rootNode == null) {
            return;
        }
        this.Adid = AdjustUtils.GetJsonString(rootNode, AdjustUtils.KeyAdid);
        this.Message = AdjustUtils.GetJsonString(rootNode, AdjustUtils.KeyMessage);
        this.Timestamp = AdjustUtils.GetJsonString(rootNode, AdjustUtils.KeyTimestamp);

        // A missing or non-object response node returns early, after the three string fields have
        // already been set.
        var jsonResponseNode = rootNode[AdjustUtils.KeyJsonResponse];
        if (jsonResponseNode == null) {
            return;
        }
        if (jsonResponseNode.AsObject == null) {
            return;
        }
        this.JsonResponse = new Dictionary<string, object>();
        AdjustUtils.WriteJsonResponseDictionary(jsonResponseNode.AsObject, this.JsonResponse);
    }

    public string Adid { get; set; }
    public string Message { get; set; }
    public string Timestamp { get; set; }
    public Dictionary<string, object> JsonResponse { get; set; }

    /// <summary>
    /// Discards any earlier dictionary and fills a new one from the given JSON text.
    /// </summary>
    public void BuildJsonResponseFromString(string jsonResponseString) {
        var rootNode = JSON.Parse(jsonResponseString);
        if (rootNode == null) {
            return;
        }
        this.JsonResponse = new Dictionary<string, object>();
        AdjustUtils.WriteJsonResponseDictionary(rootNode.AsObject, this.JsonResponse);
    }

    /// <summary>
    /// Serializes the current JsonResponse back to a compact JSON string.
    /// </summary>
    public string GetJsonResponse() {
        return AdjustUtils.GetJsonResponseCompact(this.JsonResponse);
    }
}
} // com.adjust.sdk
