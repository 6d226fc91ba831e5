namespace CleanMyPCService.ReminderWatchers.Utilities
{
    public static class WatcherUtilities
    {
        /// <summary>
        /// A reminder needs a user logged on to see it.
        /// </summary>
        public static bool GetIsCanRaiseReminder() => !string.IsNullOrEmpty(Win32API.GetLoggedInUserName());
    }
}
