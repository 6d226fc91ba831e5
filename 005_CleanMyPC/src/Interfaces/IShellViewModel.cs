using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace CleanMyPC.Interfaces
{
    /// <summary>
    /// The main window's view model, with the handlers the window is joined to.
    /// </summary>
    public interface IShellViewModel
    {
        void WindowLoaded(object sender, RoutedEventArgs e);

        void ShellView_OnClosing(object sender, CancelEventArgs e);

        void WindowKeyDown(object sender, KeyEventArgs e);
    }
}
