/*
 * Exposes the shell's main view and a settable flash view, with property-change notification.
 */
using System.ComponentModel;

namespace Alvario.Infrastructure.Service
{
    public interface IShellService : INotifyPropertyChanged
    {
        object ShellView { get; }

        object FlashView { get ; set; }
    }
}
