namespace Alvario.Infrastructure.Uninstall
{
    /// <summary>
    /// Steps of one program's removal, in the order they are declared.
    /// </summary>
    public enum ProgramUninstallerState
    {
        WaitToUninstall,
        Uninstalling,
        WaitToSearch,
        Searching, 
        WaitToClean,
        Cleaning,
        Completed
    }
}
