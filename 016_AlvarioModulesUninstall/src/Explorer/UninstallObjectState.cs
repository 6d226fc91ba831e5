namespace Alvario.Modules.Uninstall.Explorer
{
    /// <summary>
    /// Outcome of running one program's own uninstaller.
    /// </summary>
    public enum UninstallObjectState
    {
        Uninstalled,
        NotUninstalled,
        WithoutUninstaller,
        Error
    }
}
