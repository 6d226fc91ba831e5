namespace Common.Helpers.UninstallList
{
    /// <summary>
    /// Icon files of the browser groups in the extensions list.
    /// </summary>
    public static class Constants
    {
        public const string BrowserPluginIconName = "BrowserPlugin.ico";
        public const string IeSmallIcoFileName = "IeSmall.ico";
        public const string FireFoxSmallIcoFileName = "FireFoxSmall.ico";
        public const string ChromeSmallIcoFileName = "ChromeSmall.ico";
        public const string OperaSmallIcoFileName = "OperaSmall.ico";
        public const string OperaDeveloperSmallIcoFileName = "OperaDeveloperSmall.ico";
        public const string SafariSmallIcoFileName = "SafariSmall.ico";
        public const string MicrosoftEdgeSmallIcoFileName = "MicrosoftEdgeSmall.ico";
    }
}
