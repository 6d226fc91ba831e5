namespace Common
{
    /// <summary>
    /// A clean has ended: the bytes and number of items removed, whether an allowance left items
    /// out and whether items could not be removed.
    /// </summary>
    public delegate void CleanFinishedWithItemsNumberAction(long cleanedSize, int numberOfCleanedItems, bool limitationDenied, bool securityDenied);
}
