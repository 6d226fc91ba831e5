namespace Alvario.Infrastructure.MainModules.Enums
{
    /// <summary>
    /// Views of the My Computer module, in flow order from search to clean completed.
    /// </summary>
    public enum MyComputerModuleView
    {
        MainSearchView,
        MainSearchingView,
        ShowDetailsView,
        MainCleanView,
        MainCleaningView,
        MainCleanCompletedView,
        ShowCleanManuallyView,
        Options,
        ScanView,
        CleanView,
        SearchingView,
        CleaningView,
        CleanedView,
        NeedSearchView,
        MainDetailView,
        ManualSearchView,
        Start,
        ResultZeroSize,
        Result,
        ResultWithCustomScan,
        ScanIcoming,
        ManuallyResultZeroSize,
        ManuallyResult,
    }
}
