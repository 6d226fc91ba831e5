namespace Common
{
    /// <summary>
    /// Which figure of the system drive to read. The "InBytes" names are the same figures under
    /// the names some callers use.
    /// </summary>
    public enum SystemDiskInfoType
    {
        TotalSize,
        TotalFreeSpace,
        TotalUsedSpace,
        TotalSizeInBytes = TotalSize,
        FreeSpaceSizeInBytes = TotalFreeSpace
    }
}
