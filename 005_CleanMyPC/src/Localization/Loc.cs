namespace CleanMyPC.Localization
{
    /// <summary>
    /// Language keys of the privacy screen. Each is its own name; the screen hands it to
    /// App.GetLocalizedName, which reads the text of the current language.
    /// </summary>
    internal static class Loc
    {
        public const string PrivacyGuardName = nameof(PrivacyGuardName);
        public const string PrivacyGuardDescription = nameof(PrivacyGuardDescription);
        public const string PguardShowMainViewButton = nameof(PguardShowMainViewButton);
        public const string UlaMsgVpnFeaturesDescription = nameof(UlaMsgVpnFeaturesDescription);
        public const string StartUsing = nameof(StartUsing);
    }
}
