// Stand-in for the GameAnalytics SDK (an analytics service): every event the game sends is printed
// and kept in Sent until the engine is reset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        /// <summary>The events sent, as printed.</summary>
        public static readonly List<string> Sent = new List<string>();

        static GameAnalytics() => Engine.OnReset += Sent.Clear;

        static void Send(string line)
        {
            Sent.Add(line);
            Console.WriteLine("GameAnalytics " + line);
        }

        public static void NewDesignEvent(string eventName) => Send("design event: " + eventName);

        public static void NewDesignEvent(string eventName, float eventValue) => Send("design event: " + eventName + " = " + eventValue);

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature) =>
            Send("business event: " + itemType + " " + itemId + " " + amount + " " + currency + " (" + cartType + ")");
    }
}
