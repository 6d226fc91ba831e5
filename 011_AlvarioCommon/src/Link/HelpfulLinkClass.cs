namespace Alvario.Common.Link
{
    using global::Common;

    /// <summary>
    /// Opens links in the user's default browser.
    /// </summary>
    public static class HelpfulLinkClass
    {
        /// <summary>
        /// Returns false, instead of throwing, when the link is empty or no browser could be
        /// started.
        /// </summary>
        public static bool SafeStartBrowserLink(string url)
        {
            return !string.IsNullOrEmpty(url) && HelpfulClass.SafeStartBrowserLink(url);
        }
    }
}
