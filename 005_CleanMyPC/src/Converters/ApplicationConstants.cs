namespace CleanMyPC.Converters
{
    /// <summary>
    /// Constants of the main program's converters.
    /// </summary>
    public static class ApplicationConstants
    {
        /// <summary>
        /// Converter parameters naming where a text or an element stands: the screen of an
        /// activation prompt, or the part of a button. Test1 and Test2 are compared in lower case.
        /// </summary>
        public static class Context
        {
            public const string MyComputerBefore = "MyComputerBefore";
            public const string MyComputerAfter = "MyComputerAfter";
            public const string RegistryMaintenanceBefore = "RegistryMaintenanceBefore";
            public const string RegistryMaintenanceAfter = "RegistryMaintenanceAfter";
            public const string Autorun = "Autorun";
            public const string UninstallerExtended = "UninstallerExtended";
            public const string Hibernation = "Hibernation";
            public const string PrivacyGuard = "PrivacyGuard";
            public const string Shredder = "Shredder";
            public const string CompleteUninstall = "CompleteUninstall";
            public const string CompleteUninstallWinStore = "CompleteUninstallWinStore";
            public const string Common = "Common";

            public const string Label = "Label";
            public const string ButtonText = "ButtonText";
            public const string Small = "Small";
            public const string Large = "Large";
            public const string Test1 = "test1";
            public const string Test2 = "test2";

            public const string Christmas2017 = "Christmas2017";
            public const string Christmas2017SmallFont = "Christmas2017SmallFont";
        }
    }
}
