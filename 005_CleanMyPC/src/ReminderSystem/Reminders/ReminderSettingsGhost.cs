namespace ReminderSystem.Reminders
{
    /// <summary>
    /// The reminder settings as the preferences edit them: Current is a fresh copy read from the
    /// file each time, TempCurrent the copy being edited, TempCurrentChanged whether a toggle changed.
    /// </summary>
    public static class ReminderSettingsGhost
    {
        public static ReminderSettings Current
        {
            get { return ReminderSettings.Load(); }
        }

        public static ReminderSettings TempCurrent { get; set; }

        public static bool TempCurrentChanged { get; set; }

        public static void CopyIsDisabledByUser(ReminderSettings from, ReminderSettings to)
        {
            foreach (ReminderSettingsForType settings in from.TypedSettings)
                to.GetSettingsForType(settings.CurrentType).IsDisabledByUser = settings.IsDisabledByUser;
        }
    }
}
