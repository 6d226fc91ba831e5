namespace SearchHelper.ExtensionModule.Extensions
{
    using Extension;
    using SearchHelper.ExtensionModule.Extensions;
    using System.Collections.Generic;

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
    }
}
