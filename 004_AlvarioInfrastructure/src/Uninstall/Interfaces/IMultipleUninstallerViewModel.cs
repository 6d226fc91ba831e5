/*
 * View model for an uninstall run over several programs. It holds commands to uninstall, search
 * and clean leftovers, cancel, and go to the source, along with the program list, the roots of the
 * leftover tree and the item being worked on. It also carries progress, a waiting text and a
 * read-only ProgramUninstallerState.
 */
using Alvario.Infrastructure.Uninstall.Interfaces;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Alvario.Infrastructure.Uninstall.Interfaces
{
    public interface IMultipleUninstallerViewModel
    {
        ICommand CancelCommand { get; set; }
        ICommand CleanLeftoversCommand { get; set; }
        ILeftoverItemHierarchicalModel CurrentWorkingItem { get; set; }
        ICommand GoToSourceCommand { get; set; }
        List<IInstalledProgramViewModel> InstalledApplications { get; }
        ObservableCollection<ILeftoverItemHierarchicalModel> ProgramLeftovers { get; set; }
        double ProgressValue { get; set; }
        ICommand SearchLeftoversCommand { get; set; }
        ProgramUninstallerState State { get; }
        ICommand UninstallCommand { get; set; }
        string UninstallWaitingText { get; set; }
    }
}
