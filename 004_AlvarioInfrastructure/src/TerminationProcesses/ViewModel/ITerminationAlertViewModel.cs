/*
 * Binds the termination alert's close, skip-all and force-quit-all actions as settable WPF
 * commands.
 */
using System.Windows.Input;

namespace Alvario.Infrastructure.TerminationProcesses.ViewModel
{
    public interface ITerminationAlertViewModel
    {
        ICommand CloseCommand { get; set; }
        ICommand ForceQuitAllCommand { get; set; }
        ICommand SkipAllCommand { get; set; }
    }
}
