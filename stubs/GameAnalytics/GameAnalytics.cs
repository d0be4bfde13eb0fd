// Stand-in for the GameAnalytics SDK (an analytics service): every event the game sends is printed.
using System;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) => Console.WriteLine("GameAnalytics design event: " + eventName);

        public static void NewDesignEvent(string eventName, float eventValue) =>
            Console.WriteLine("GameAnalytics design event: " + eventName + " = " + eventValue);

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature) =>
            Console.WriteLine("GameAnalytics business event: " + itemType + " " + itemId + " " + amount + " " + currency + " (" + cartType + ")");
    }
}
