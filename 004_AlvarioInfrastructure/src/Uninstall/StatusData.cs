namespace Alvario.Infrastructure.Uninstall
{
    /// <summary>
    /// The status icons of an uninstall step: in progress, done, or the uninstaller was missed.
    /// </summary>
    public enum StatusData
    {
        Progress,
        Done,
        MissUninstall
    }
}
