namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// What a screen's result list is busy with; the converters keep its clean button and grids
    /// off while it scans.
    /// </summary>
    public enum CleanMyPCItemsControlState
    {
        Normal,
        Scanning,
        ScanningComplete,
        ScanningPaused,
        Cleaning,
        CleaningComplete,
        CleaningPaused
    }
}
