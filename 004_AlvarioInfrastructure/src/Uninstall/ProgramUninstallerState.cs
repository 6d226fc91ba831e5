/*
 * Twenty-one states covering one program's uninstall, leftover search and cleanup, numbered 0 to
 * 20 in declaration order. WaitToUninstall is 0 and therefore the default.
 */
namespace Alvario.Infrastructure.Uninstall
{
    public enum ProgramUninstallerState
    {
        WaitToUninstall,
        Uninstalling,
        WaitToSearch,
        Searching, 
        WaitToClean,
        Cleaning,
        Completed,
        Waiting,
        WaitingFor,
        SearchLeftovers,
        SearchLeftoversCompleted,
        CleanLeftovers,
        CleanLeftoversCompleted,
        UninstallCompleted,
        NotStarted,
        Starting,
        UninstallingProgram,
        FindingLeftovers,
        ReadyForCleanup,
        CleaningUp,
        Finished,
    }
}
