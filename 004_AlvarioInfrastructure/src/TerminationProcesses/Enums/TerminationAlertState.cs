/*
 * Lists the five choices a termination alert can end with, from closing windows to cancelling.
 */
namespace Alvario.Infrastructure.TerminationProcesses.Enums
{
    public enum TerminationAlertState
    {
        CloseWindows,
        SkipAll,
        ForceQuitAll,
        QuitAllBySelf,
        Cancel,
    }
}
