namespace Alvario.Infrastructure.MainModules.Enums
{
    /// <summary>
    /// Grouped into scan states, clean states, details and manual clean. Values are implicit, so
    /// reordering renumbers them. The names from Begin on are the view model's names for the
    /// states MyComputerStateHelper handles, so they are the same values.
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
        Begin = NeedSearch,
        Progress = Cleaning,
        CleanManually = NeedCleanManually,
        Success = Cleaned,
        HaveNothingToClean = CleaningStoppedResultNothing,
        ScanBegin = Search,
        ScanCompleted = SearchCompleted,
        ScanNothingFoundStoped = SearchStoppedResultZero,
        ScanNothingFound = NothingToClean,
    }
}
