namespace Alvario.Modules.Uninstall.InstalledApplication
{
    /// <summary>
    /// Added: the program is still installed after its uninstaller ran; Deleted: it is gone.
    /// </summary>
    public enum InstalledApplicationEventType
    {
        Added,
        Deleted
    }
}
