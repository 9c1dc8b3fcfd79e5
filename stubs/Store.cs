// Stand-in for the phone's marketplace (Microsoft.Phone.Marketplace, Microsoft.Phone.Tasks). There
// is no store here, so the app is never bought: the licence answers trial. Only a test's own call,
// through the internal Paid, sets it paid.
using System;

namespace Microsoft.Phone.Marketplace
{
    public sealed class LicenseInformation
    {
        internal static bool Paid;

        public bool IsTrial()
        {
            return !Paid;
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public sealed class MarketplaceDetailTask
    {
        /// <summary>
        /// The phone opens the store's page for this app; the stand-in prints one line saying so.
        /// </summary>
        public void Show()
        {
            Console.WriteLine("Marketplace: opens this app's details page");
        }
    }
}
