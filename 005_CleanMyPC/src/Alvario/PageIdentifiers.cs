namespace Alvario
{
    /// <summary>
    /// Names of the program's pages, as the onboarding overlay keys what it has already shown.
    /// </summary>
    public static class PageIdentifiers
    {
        public const string MyComputerPage = nameof(MyComputerPage);
        public const string AppUninstallerPage = nameof(AppUninstallerPage);
        public const string ExtensionsPage = nameof(ExtensionsPage);
        public const string AutorunPage = nameof(AutorunPage);
        public const string SubscriptionPage = nameof(SubscriptionPage);
    }
}
