namespace CleanMyPC.Common
{
    /// <summary>
    /// Names under the program's registry key (HKLM\SOFTWARE\SelbeTo\CleanMyPC) and the format the
    /// settings' date strings use.
    /// </summary>
    public static class Constants
    {
        public const string CMPCRegistryPath = "CleanMyPC";

        public const string REGISTRY_VALUE_INSTALL_DATE = "InstallDate";
        public const string REGISTRY_VALUE_PRIVACY_SHARE_SYSTEM_INFO = "PrivacyShareSystemInfo";
        public const string REGISTRY_VALUE_TIME_DELTA = "TimeDelta";
        public const string REGISTRY_CHECK_FOR_UPDATE_AUTOMATICALLY = "CheckForUpdatesAutomatically";
        public const string LAST_RUN_STATUS_IS_DONE = "LastRunStatusIsDone";

        /// <summary>
        /// Flags as read back from the DWORD values the program writes (1 or 0).
        /// </summary>
        public const string REGISTRY_FLAG_TRUE = "1";
        public const string REGISTRY_FLAG_FALSE = "0";

        /// <summary>
        /// A sortable format that DateTime.Parse reads back in any culture.
        /// </summary>
        public const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
    }
}
