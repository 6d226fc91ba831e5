/*
 * Keeps the list of installed programs for a session id. GetInstalledPrograms returns its result
 * as event args asynchronously, the scanning event carries that same args type, and a range of
 * models can be removed from both the list and a file.
 */
using Alvario.Infrastructure.Uninstall.EventArgs;
using Alvario.Infrastructure.Uninstall.Leftovers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Alvario.Infrastructure.Uninstall.Interfaces
{
    public interface IInstalledProgramsExplorer
    {
        event EventHandler<InstalledProgramsExplorerEventArgs> ScanningInstalledProgramsExplorerEvent;

        List<IInstalledProgramModel> InstalledPrograms { get; }
        void RemoveUninstallObjectRangeFromListAndFile(int sesionId, List<IInstalledProgramModel> installedProgramModel);
        Task<InstalledProgramsExplorerEventArgs> GetInstalledPrograms(int sesionId);
    }
}
