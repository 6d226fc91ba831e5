namespace SearchHelper.PrivacyFinder
{
    /// <summary>
    /// Categories of private data. Clean times are keyed by these values, so renaming or reordering
    /// them can change which stored time a category reads.
    /// </summary>
    public enum PrivacyInfoType
    {
        Cache,
        History,
        Cookies,
        Authorization,
        Html5Storage,
        Session,
        DownloadsHistory,
        Programs,
        LastMRU,
        RecentlyUsedFile,
        Apps,
        OpenButton,
    }
}
