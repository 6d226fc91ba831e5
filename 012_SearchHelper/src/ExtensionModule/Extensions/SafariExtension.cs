namespace SearchHelper.ExtensionModule.Extensions
{
    using SearchHelper.ExtensionModule.Extensions;
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Safari entry. It also records its installer and any earlier installation paths.
    /// </summary>
    public class SafariExtension : Extension
    {
        public string InstallerPath { get; set; }

        /// <summary>
        /// The list is created once and exposed read-only, so callers add to it instead of
        /// replacing it.
        /// </summary>
        public List<string> PreviouseInstallations { get; } = new List<string>();

        /// <summary>
        /// The display name from an extension's Info.plist: the string that follows the
        /// CFBundleDisplayName key, or null when there is none.
        /// </summary>
        public static string GetExtensionName(XmlDocument manifest)
        {
            foreach (XmlNode key in manifest.GetElementsByTagName("key"))
            {
                if (key.InnerText == "CFBundleDisplayName")
                    return key.NextSibling?.InnerText;
            }

            return null;
        }
    }
}
