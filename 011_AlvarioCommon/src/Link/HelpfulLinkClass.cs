namespace Alvario.Common.Link
{
    using System;
    using System.Diagnostics;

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
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }

            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
