/*
 * Window members the termination alert needs: its data context, the Dispatcher for UI-thread
 * calls, and modeless or modal display.
 */
using System.Windows.Threading;

namespace Alvario.Infrastructure.TerminationProcesses.View
{
    public interface ITerminationAlertView
    {
        object DataContext { get; set; }
        Dispatcher Dispatcher { get; }
        void Close();
        void Show();
        bool? ShowDialog();
    }
}
