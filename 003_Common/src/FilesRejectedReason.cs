namespace Common
{
    /// <summary>
    /// Why paths handed over for erasing were refused.
    /// </summary>
    public enum FilesRejectedReason
    {
        AccessDenied,
        NoSuchDirectoryOrFile,
        WrongState
    }
}
