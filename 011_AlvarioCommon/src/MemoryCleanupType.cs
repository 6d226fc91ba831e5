namespace Alvario.Common
{
    /// <summary>
    /// The cleanups whose runs the settings count; the value is the entry's index in the scan
    /// statistics, and the System cleanup (My Computer) is the one counted first.
    /// </summary>
    public enum MemoryCleanupType
    {
        System = 0
    }
}
