namespace CleanMyPC.Win7.Windows7Taskbar
{
    /// <summary>
    /// The progress a window shows on its taskbar button (Windows 7 and later).
    /// </summary>
    public enum ThumbnailProgressState
    {
        NoProgress,
        Indeterminate,
        Normal,
        Error,
        Paused
    }
}
