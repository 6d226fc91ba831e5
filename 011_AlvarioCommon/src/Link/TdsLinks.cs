namespace Alvario.Common.Link
{
    using System;
    using System.Configuration;

    /// <summary>
    /// Builds the links of the link-distribution server: each names what it leads to, and the server
    /// redirects it. The server's address is the setting "TdsLinksBaseUrl" of the program's
    /// configuration file; without it the links point at this machine.
    /// </summary>
    public static class TdsLinks
    {
        private static string baseUrl;

        public static string BaseUrl
        {
            get => baseUrl ?? (baseUrl = ConfigurationManager.AppSettings["TdsLinksBaseUrl"] ?? "http://localhost/tds/");
            set => baseUrl = value;
        }

        /// <summary>
        /// The link of the given name, e.g. "Support" or "Pricing".
        /// </summary>
        public static string GetLink(string name) => BaseUrl.TrimEnd('/') + "/" + Uri.EscapeDataString(name);

        public static string GetBuyLink() => GetLink("Buy");

        public static string GetBuySaleLink() => GetLink("BuySale");

        public static string GetBuyUninstallOfferLink() => GetLink("BuyUninstallOffer");

        public static string GetBuySpecialOfferLink() => GetLink("BuySpecialOffer");

        public static string GetBuySpecialOfferForJackLink(string campaignName) => GetLink("BuySpecialOfferForJack") + "?campaign=" + Uri.EscapeDataString(campaignName ?? string.Empty);

        /// <summary>
        /// The tier test's own buy button leads to the test's offer; any other button of the test
        /// window to the ordinary purchase.
        /// </summary>
        public static string GetTierTestLink(bool isTestButton) => isTestButton ? GetLink("BuyTierTest") : GetBuyLink();

        public static string GetSubscriptionTestLink(bool isTestButton) => isTestButton ? GetLink("BuySubscriptionTest") : GetBuyLink();
    }
}
