// Stand-in for the app store's billing (Google Play Billing): a purchase request is answered on
// the next frame, as the store's purchase flow answers later, and UNPAID (nothing bought) unless a
// test has called PayNext before it, which makes only that request's answer paid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayBilling
{
    public static class BillingClient
    {
        static bool payNext;
        static readonly List<(string productId, bool paid, Action<string, bool> onResult)> pending = new List<(string, bool, Action<string, bool>)>();

        /// <summary>The product ids asked for, in order.</summary>
        public static readonly List<string> Requests = new List<string>();

        static BillingClient()
        {
            Engine.BeforeUpdate += Answer;
            Engine.OnReset += () =>
            {
                payNext = false;
                pending.Clear();
                Requests.Clear();
            };
        }

        /// <summary>For a test's own use: the next purchase is answered paid.</summary>
        public static void PayNext() => payNext = true;

        /// <summary>Asks the store to buy the product; onResult gets the product id and whether it was paid.</summary>
        public static void LaunchPurchase(string productId, Action<string, bool> onResult)
        {
            pending.Add((productId, payNext, onResult));
            payNext = false;
            Requests.Add(productId);
        }

        static void Answer()
        {
            var due = pending.ToArray();
            pending.Clear();
            foreach (var (productId, paid, onResult) in due)
            {
                Console.WriteLine("Billing: purchase " + productId + (paid ? " paid" : " not paid"));
                try { onResult(productId, paid); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
