namespace Common.Helpers.UninstallList
{
    /// <summary>
    /// What the system's program lists tell of one browser; empty when it is not installed.
    /// </summary>
    public class BrowserInfo
    {
        public bool IsInstalled { get; internal set; }
        public string Version { get; internal set; }
        public string InstallLocation { get; internal set; }
    }
}
