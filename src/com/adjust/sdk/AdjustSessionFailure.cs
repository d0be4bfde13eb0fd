/*
 * Holds the details of a failed session: the adid, message, timestamp, whether a retry will
 * follow, and the response JSON turned into a dictionary. One constructor reads string values from
 * a key map, and the other parses a whole JSON string. BuildJsonResponseFromString replaces the
 * dictionary from raw JSON, and GetJsonResponse turns the current dictionary back into a compact
 * string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace com.adjust.sdk {
public class AdjustSessionFailure {
    public AdjustSessionFailure() { }

    public AdjustSessionFailure(Dictionary<string, string> sessionFailureDataMap) {
        // A null map leaves every property at its default: null strings, WillRetry false, no
        // JsonResponse.
        if (sessionFailureDataMap == null) {
            return;
        }

        Adid = AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyAdid);
        Message = AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyMessage);
        Timestamp = AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyTimestamp);

        bool willRetry = false;
        // A missing or unparseable retry value leaves WillRetry at false.
        if (Boolean.TryParse(AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyWillRetry), out willRetry)) {
            WillRetry = willRetry;
        }

        string jsonResponseString = AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyJsonResponse);
        JSONNode jsonResponseNode = JSON.Parse(jsonResponseString);
        // JsonResponse stays null when the response text is not a JSON object.
        if (jsonResponseNode != null && jsonResponseNode.AsObject != null) {
            this.JsonResponse = new Dictionary<string, object>();
            AdjustUtils.WriteJsonResponseDictionary(jsonResponseNode.AsObject, this.JsonResponse);
        }
    }

    public AdjustSessionFailure(string jsonString) {
        var rootNode = JSON.Parse(jsonString);
        if (rootNode == null) {
            return;
        }
        this.Adid = AdjustUtils.GetJsonString(rootNode, AdjustUtils.KeyAdid);
        this.Message = AdjustUtils.GetJsonString(rootNode, AdjustUtils.KeyMessage);
        this.Timestamp = AdjustUtils.GetJsonString(rootNode, AdjustUtils.KeyTimestamp);
        // Convert.ToBoolean returns false for a null string but throws FormatException for text
        // that is neither "true" nor "false".
        this.WillRetry = System.Convert.ToBoolean(AdjustUtils.GetJsonString(rootNode, AdjustUtils.KeyWillRetry));
        var jsonResponseNode = rootNode[AdjustUtils.KeyJsonResponse];
        if (jsonResponseNode == null) {
            return;
        }
        // The response must be a JSON object. Otherwise JsonResponse is left null.
        if (jsonResponseNode.AsObject == null) {
            return;
        }
        this.JsonResponse = new Dictionary<string, object>();
        AdjustUtils.WriteJsonResponseDictionary(jsonResponseNode.AsObject, this.JsonResponse);
    }

    public string Adid { get; set; }
    public string Message { get; set; }
    public string Timestamp { get; set; }
    public bool WillRetry { get; set; }
    public Dictionary<string, object> JsonResponse { get; set; }

    /// <summary>
    /// Replaces any existing JsonResponse with a new dictionary built from the parsed text.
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
    /// Gives the compact JSON form of whatever JsonResponse currently holds, including the case
    /// where none was parsed.
    /// </summary>
    public string GetJsonResponse() {
        return AdjustUtils.GetJsonResponseCompact(this.JsonResponse);
    }
}
} // com.adjust.sdk
