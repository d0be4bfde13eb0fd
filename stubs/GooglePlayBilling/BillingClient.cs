// Stand-in for the app store's billing (Google Play Billing): a purchase request is answered at
// once, and UNPAID (nothing bought) unless a test has called PayNext, which makes only the next
// answer paid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayBilling
{
    public static class BillingClient
    {
        static bool payNext;

        /// <summary>The product ids asked for, in order.</summary>
        public static readonly List<string> Requests = new List<string>();

        static BillingClient()
        {
            Engine.OnReset += () =>
            {
                payNext = false;
                Requests.Clear();
            };
        }

        /// <summary>For a test's own use: the next purchase is answered paid.</summary>
        public static void PayNext() => payNext = true;

        /// <summary>Asks the store to buy the product; onResult gets the product id and whether it was paid.</summary>
        public static void LaunchPurchase(string productId, Action<string, bool> onResult)
        {
            bool paid = payNext;
            payNext = false;
            Requests.Add(productId);
            Console.WriteLine("Billing: purchase " + productId + (paid ? " paid" : " not paid"));
            onResult(productId, paid);
        }
    }
}
