namespace Alvario.Infrastructure.MainModules.Enums
{
    /// <summary>
    /// Grouped into scan states, clean states, details and manual clean. Values are implicit, so
    /// reordering renumbers them.
    /// </summary>
    public enum CompleteState
    {
        WaitForScan,
        Scanning,
        ScanStopped,
        ScannedResultZero,
        ScanStoppedResultZero,

        WaitForClean,
        Cleaning,
        Cleaned,
        /// <summary>
        /// Spelled Cleanned. Comparisons must use this exact name.
        /// </summary>
        CleannedResultZero,
        CleanStoppedResultZero,

        ShowDetails,

        ShowCleanManually,
        NeedSearch,
        Search,
        SearchStoppedResultZero,
        NothingToClean,
        NeedClean,
        SearchCompleted,
        CleaningStoppedResultNothing,
        CleaningStoppedResultNothingManually,
        NeedCleanManually,
        Begin,
        Progress,
        CleanManually,
        Success,
        HaveNothingToClean,
        ScanBegin,
        ScanCompleted,
        ScanNothingFoundStoped,
        ScanNothingFound,
    }
}
