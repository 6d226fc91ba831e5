namespace CleanMyPCService.Helpers
{
    public static class ClientConstants
    {
        /// <summary>
        /// The reminder program's request for a new autorun item: {0} the reminder text, {1} the
        /// item's name, {2} its file.
        /// </summary>
        public const string ReminderAutorunNotificationFormat = "PopupType=AutorunPopup|Specified App={1}|{2}|{0}";
    }
}
