namespace Alvario.Modules.Uninstall.Explorer
{
    /// <summary>
    /// Step of the removal a report belongs to.
    /// </summary>
    public enum UninstallProcessState
    {
        Uninstall,
        SearchLeftovers,
        CleanLeftovers
    }
}
