using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.AvailablePrograms;
using Alvario.Modules.Uninstall.Explorer;
using Unity;
using Unity.Lifetime;

namespace Alvario.Modules.Uninstall
{
    /// <summary>
    /// Registers the installed programs explorer the application controller runs and the programs
    /// list the uninstaller view shows, one of each per container.
    /// </summary>
    public class UninstallModule : IModule
    {
        public void Register(IUnityContainer container)
        {
            container.RegisterType<ICommonInstalledProgramsExplorer, CommonInstalledProgramsExplorer>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAvailableProgramsViewModel, AvailableProgramsViewModel>(new ContainerControlledLifetimeManager());
        }
    }
}
