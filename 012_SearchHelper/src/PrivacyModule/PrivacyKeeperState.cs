namespace SearchHelper.PrivacyModule
{
    /// <summary>
    /// What the privacy screen is doing.
    /// </summary>
    public enum PrivacyKeeperState
    {
        Scanning,
        ScanCompleted,
        Cleaning
    }
}
