namespace CleanMyPC.ViewModel.HelpControls
{
    using ReminderSystem.Reminders;

    /// <summary>
    /// The preferences window's names: its tabs (PreferencesView.xaml's TabItem names, which are
    /// also the labels their selection is reported under), the update link's label and the
    /// reminder settings file that the window watches.
    /// </summary>
    internal static class HelpProvider
    {
        public const string GeneraLabel = "TabItemGeneral";
        public const string PrivacyLabel = "TabItemPrivacy";
        public const string NotificationLabel = "TabItemReminders";
        public const string ManualCleanLabel = "TabItemIgnoreList";
        public const string AdvancedLabel = "TabItemAutomaticAgents";
        public const string UpdatesLinkValue = "Updates";
        public const string SettingsPath = ReminderSettings.FileName;
    }
}
