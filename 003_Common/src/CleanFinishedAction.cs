namespace Common
{
    /// <summary>
    /// A clean has ended: the bytes removed, whether an allowance left items out and whether
    /// items could not be removed.
    /// </summary>
    public delegate void CleanFinishedAction(long cleanedSize, bool limitationDenied, bool securityDenied);
}
