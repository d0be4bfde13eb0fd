/*
 * Reports a successful purchase to GameAnalytics as a Google Play business event, with the receipt
 * and signature left null.
 */
using UnityEngine;

public static class GASender
{
    public static void PurchaseSuccess(string currency, int amount, string itemType, string itemId, string cartType)
    {
        string receipt = null;
        string signature = null;

        GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay(currency, amount, itemType, itemId, cartType, receipt, signature);
    }
}
