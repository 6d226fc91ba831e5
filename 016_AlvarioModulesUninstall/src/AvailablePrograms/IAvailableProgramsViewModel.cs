using System;
using System.Collections.Generic;
using Alvario.Infrastructure.Collections;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.Explorer;
using Alvario.Modules.Uninstall.InstalledProgram;

namespace Alvario.Modules.Uninstall.AvailablePrograms
{
    /// <summary>
    /// The list of installed programs the uninstaller module shows and scans.
    /// </summary>
    public interface IAvailableProgramsViewModel
    {
        event EventHandler<ProgressEventArgs> ScanProgress;

        event EventHandler<ScanCompletedEventArgs> ScanCompleted;

        event EventHandler<ScanCompletedEventArgs> UninstallCompleted;

        bool IsBackgraundScanCompleted { get; }

        /// <summary>
        /// Every program of the last scan, shown or not yet.
        /// </summary>
        List<IInstalledProgramViewModel> Temp { get; }

        long TotalFoundTemp { get; }

        SortableObservableCollection<InstalledProgramViewModel> View { get; }

        void Refresh();

        void RemoveUninstallObjectRange(int sesionId, List<IInstalledProgramModel> installedProgramModels);

        InstalledProgramViewModel SelectedInstalledProgram(IInstalledProgramModel installedProgramModel);

        void Stop();
    }
}
