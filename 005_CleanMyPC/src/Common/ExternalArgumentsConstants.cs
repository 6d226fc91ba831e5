namespace CleanMyPC.Common
{
    /// <summary>
    /// Arguments the program is started with by others.
    /// </summary>
    public static class ExternalArgumentsConstants
    {
        /// <summary>
        /// Followed by the path of the program to uninstall.
        /// </summary>
        public const string COMPLETE_UNINSTALL_ARGUMENT = "-CompleteUninstall";

        /// <summary>
        /// The restart after a crash.
        /// </summary>
        public const string CRASH_ARGUMENT = "-crash";

        /// <summary>
        /// The activation service asks for the activation window.
        /// </summary>
        public const string ACTIVATION_ARGUMENT = "/act";

        /// <summary>
        /// The service asks for the recycle bin's clean-up pop-up; followed by the bin's size in
        /// bytes.
        /// </summary>
        public const string TRASH_CLEANUP_ARGUMENT = "-TrashCleanup";

        /// <summary>
        /// The service asks for a USB device's clean-up pop-up; followed by the device's drive and
        /// its PnP id.
        /// </summary>
        public const string USB_CLEANUP_ARGUMENT = "-UsbCleanup";
    }
}
