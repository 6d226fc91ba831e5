using Alvario.Infrastructure.Interfaces;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using Alvario.Modules.MyComputer.FlashScanner.Interfaces;
using Alvario.Modules.MyComputer.FlashScanner.Model;
using Alvario.Modules.MyComputer.FlashScanner.Services;
using Unity;
using Unity.Lifetime;

namespace Alvario.Modules.MyComputer.FlashScanner
{
    /// <summary>
    /// Registers the junk scan engine that the My Computer view model and the shell's
    /// FlashScannerInspector are handed: one model, service and ignore list per container. The
    /// ignore list's view model asks the user through the program's dialogs, so the shell
    /// registers it.
    /// </summary>
    public class MyComputerModule : IModule
    {
        public void Register(IUnityContainer container)
        {
            container.RegisterType<IFlashScannerModel, FlashScannerModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<IScannerIgnoreListController, ScannerIgnoreListController>(new ContainerControlledLifetimeManager());
            container.RegisterType<IFlashScannerService, FlashScannerService>(new ContainerControlledLifetimeManager());
        }
    }
}
