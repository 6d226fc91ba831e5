using System.Collections.Generic;
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace Alvario.Infrastructure.Uninstall.EventArgs
{
    /// <summary>
    /// The installed programs one explorer session found.
    /// </summary>
    public class InstalledProgramsExplorerEventArgs : System.EventArgs
    {
        public InstalledProgramsExplorerEventArgs(int sesionId, List<IInstalledProgramModel> installedPrograms)
        {
            SesionId = sesionId;
            InstalledPrograms = installedPrograms;
        }

        public int SesionId { get; }
        public List<IInstalledProgramModel> InstalledPrograms { get; }
    }
}
