namespace CleanMyPC.ViewModel.MainControls
{
    /// <summary>
    /// Language keys of the uninstaller screen. Each is its own name; the screen hands it to
    /// App.GetLocalizedName, which reads the text of the current language.
    /// </summary>
    internal static class LocalizationResources
    {
        public const string UninstallCaption = nameof(UninstallCaption);
        public const string UninstallDiscription = nameof(UninstallDiscription);
        public const string UninstallSelectedText = nameof(UninstallSelectedText);
        public const string UninstallStart = nameof(UninstallStart);
    }
}
