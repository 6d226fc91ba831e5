namespace Common
{
    /// <summary>
    /// Which shell icon to take: an open or a closed folder, a file, or whatever the path is
    /// (a folder then shows closed).
    /// </summary>
    public enum FolderType
    {
        Open,
        Closed,
        File,
        NotSpecified
    }
}
