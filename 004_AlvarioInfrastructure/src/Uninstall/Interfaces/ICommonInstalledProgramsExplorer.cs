/*
 * A controller that starts a scan of all installed apps and looks up the program model or view
 * model for a given path.
 */
using Alvario.Infrastructure.Interfaces;

namespace Alvario.Infrastructure.Uninstall.Interfaces
{
    public interface ICommonInstalledProgramsExplorer : IController
    {
        void StartScanAllInstalledApps();
        IInstalledProgramModel GetInstalledProgramModelFromPath(string path);
        IInstalledProgramViewModel GetInstalledProgramViewModelFromPath(string path);
    }
}
