namespace Alvario.Infrastructure.MainModules.Enums
{
    /// <summary>
    /// Views of the My Computer module, in flow order from search to clean completed. The names
    /// from Start on are the view model's names for the views MyComputerStateHelper sets, so they
    /// are the same values: Start is the results view (its navigate button shows the details),
    /// Result the details (back to the results), ManuallyResult the manual clean list.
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
        Start = CleanView,
        ResultZeroSize = CleanedView,
        Result = MainDetailView,
        ResultWithCustomScan = SearchingView,
        ScanIcoming = NeedSearchView,
        ManuallyResultZeroSize = CleaningView,
        ManuallyResult = ManualSearchView,
    }
}
