namespace CleanMyPCService.Helpers
{
    public static class ReminderBackupVersionConstants
    {
        /// <summary>
        /// The value under HKLM\...\Run by which the reminder program starts itself at logon; while
        /// it is there, the service leaves the first after-scan pop-up to it.
        /// </summary>
        public const string ServiceReminderRegistryName = "CmpReminders";
    }
}
