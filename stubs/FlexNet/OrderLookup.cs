// Stand-in for the licence back office's order lookup, a billing service: what an entitlement
// ID has paid for and which devices are registered under an activation ID. Nothing is paid
// for here: an entitlement has no order line unless a test's own call records one for that
// test, and no device is registered under any activation ID.
using System.Collections.Generic;

namespace ValleNor
{
    public static class OrderLookup
    {
        /// <summary>One line of an order: a product bought under an entitlement.</summary>
        public class OrderLine
        {
            public string EntitlementId;
            public string ActivationId;
            public string ProductName;
            public int NumberOrdered;
            public int NumberAvailable;
        }

        private static readonly List<OrderLine> orderLines = new List<OrderLine>();

        /// <summary>
        /// For tests alone: records an order line for the test that makes the call.
        /// </summary>
        internal static void RecordOrderLine(string entitlementId, string activationId, string productName, int numberOrdered, int numberAvailable)
        {
            orderLines.Add(new OrderLine { EntitlementId = entitlementId, ActivationId = activationId, ProductName = productName, NumberOrdered = numberOrdered, NumberAvailable = numberAvailable });
        }

        /// <summary>For tests alone: forgets the recorded order lines.</summary>
        internal static void Clear()
        {
            orderLines.Clear();
        }

        public static List<OrderLine> GetOrderLines(string entitlementId)
        {
            return orderLines.FindAll(line => line.EntitlementId == entitlementId);
        }

        /// <summary>
        /// The serial numbers of the devices registered under the activation ID: none, since no
        /// registration is ever accepted here.
        /// </summary>
        public static List<string> GetRegisteredDevices(string activationId)
        {
            return new List<string>();
        }
    }
}
