// Stand-in for the platform's in-app store (billing): every purchase is answered unpaid unless a test has said to pay.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Billing
{
    public static class InAppStore
    {
        private static bool paying;
        private static readonly HashSet<string> owned = new HashSet<string>();

        public static void Purchase(string productId, Action<bool> callback)
        {
            callback(paying);
        }

        /// <summary>Answers the products the store holds as owned by this player.</summary>
        public static void RestorePurchases(Action<string[]> callback)
        {
            callback(owned.ToArray());
        }

        /// <summary>Host part, for tests: from now on purchases are paid.</summary>
        public static void Pay()
        {
            paying = true;
        }

        /// <summary>Host part, for tests: the player owns the product.</summary>
        public static void Own(string productId)
        {
            owned.Add(productId);
        }

        internal static void Reset()
        {
            paying = false;
            owned.Clear();
        }
    }
}
