namespace Common
{
    /// <summary>
    /// Paths were refused for erasing, for the reason given.
    /// </summary>
    public delegate void AddingFilesRejectedAction(string[] paths, FilesRejectedReason reason);
}
