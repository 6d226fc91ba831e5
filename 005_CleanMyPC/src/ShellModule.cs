/*
 * Registers the shell's view models, views and services in the Unity container, choosing for each
 * whether resolves share one instance or get a new one. Registrations given
 * ContainerControlledLifetimeManager are singletons for the container; those without it are
 * transient. The flash scanner inspector is built through an explicit constructor whose arguments
 * come from the container. The shell view is registered under a name taken from StringResources.
 * Register must run before anything resolves these types, and a later registration for the same
 * type and name replaces an earlier one.
 */
using CleanMyPC.Activation.Services;
using CleanMyPC.Common;
using CleanMyPC.Common.Interfaces;
using CleanMyPC.Common.Watchers;
using CleanMyPC.Interfaces;
using CleanMyPC.Service;
using CleanMyPC.TerminationProcesses.View;
using CleanMyPC.View;
using CleanMyPC.View.HelpControls;
using CleanMyPC.ViewModel;
using CleanMyPC.ViewModel.HelpControls;
using CleanMyPC.ViewModel.MainControls;
using CleanMyPC.ViewModel.Shell;
using Alvario.Common.SpecialOffer.ViewModel;
using Alvario.Common.SpecialOffer.Service;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Activation;
using Alvario.Infrastructure.Activation.Services;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.MyComputer.FlashScanner.Services;
using Alvario.Infrastructure.SpecialOffer;
using Alvario.Infrastructure.TerminationProcesses.View;
using Alvario.Infrastructure.Uninstall;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.MyComputer.FlashScanner.Interfaces;
using Alvario.Modules.MyComputer.FlashScanner.Services;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using Alvario.Modules.MyComputer.ViewModel.IgnoreList;

namespace CleanMyPC
{
    public class ShellModule : IModule
    {
        #region Public members

        public void Register(IUnityContainer container)
        {
            // These view models are singletons, so every screen resolving one shares its state;
            // the empty InjectionMember arrays add no configuration.
            container.RegisterType<IMyComputerViewModel, MyComputerViewModel>(new ContainerControlledLifetimeManager(), new InjectionMember[]{
                });
            container.RegisterType<IShredderViewModel, ShredderViewModel>(new ContainerControlledLifetimeManager(), new InjectionMember[]{

                });
            container.RegisterType<IPrivacyGuardViewModel, PrivacyGuardViewModel>(new ContainerControlledLifetimeManager(), new InjectionMember[]{

                });
            container.RegisterType<IHibernationViewModel, HibernationViewModel>(new ContainerControlledLifetimeManager(), new InjectionMember[]{

                });
            container.RegisterType<IExtensionViewModel, ExtensionViewModel>(new ContainerControlledLifetimeManager(), new InjectionMember[]{

                });
            container.RegisterType<IAutorunViewModel, AutorunViewModel>(new ContainerControlledLifetimeManager(), new InjectionMember[]{
                });
            container.RegisterType<ICompleteUninstallViewModel, CompleteUninstallViewModel>(new ContainerControlledLifetimeManager(), new InjectionMember[]{

                });
            // No lifetime manager, so each resolve builds a new preferences view model.
            container.RegisterType<IPreferencesViewModel, PreferencesViewModel>(new InjectionMember[]{

            });

            // A singleton, so the flash scanner inspector and any other consumer receive the same
            // instance.
            container.RegisterType<IMyComputerActivationInspector, MyComputerActivationInspector>(new ContainerControlledLifetimeManager());


            // Pins the constructor that takes the flash scanner model and the activation
            // inspector, both resolved from the container when the singleton is first built;
            // IFlashScannerModel must be resolvable from the container or that build fails.
            container.RegisterType<IFlashScannerInspector, FlashScannerInspector>(new ContainerControlledLifetimeManager(), 
                new InjectionConstructor(new ResolvedParameter<IFlashScannerModel>(), 
                    new ResolvedParameter<IMyComputerActivationInspector>()));

            // A new alert view on each resolve.
            container.RegisterType<ITerminationAlertView, TerminationAlertView>();
            container.RegisterType<IShellViewModel, ShellViewModelModel>(new ContainerControlledLifetimeManager());
            // Registered as a concrete type under a name, so callers must resolve ShellView with
            // that same name to get the single shared instance.
            container.RegisterType<ShellView>(StringResources.Get(3354), new ContainerControlledLifetimeManager());
            container.RegisterType<IHelpViewModel, HelpViewModel>(new ContainerControlledLifetimeManager());

            // Services
            container.RegisterType<ISettingsService, SettingsService>();

            // Transient: each resolve gets a fresh service or view model.
            container.RegisterType<ISpecialOfferForJackService, SpecialOfferForJackService>();
            container.RegisterType<IZenmeLioAnniversaryCampaignViewModel, ZenmeLioAnniversaryCampaignViewModel>();
            container.RegisterType<ISpecialOfferForLorritraService, SpecialOfferForLorritraService>();


            // The four operation containers are transient, so each consumer gets its own instance.
            container.RegisterType<ILoggingContainer, LoggingContainer>();
            container.RegisterType<ILanguageContainer, LanguageContainer>();
            container.RegisterType<IDebugModeContainer, DebugModeContainer>();
            container.RegisterType<IAnalyticsContainer, AnalyticsContainer>();

            container.RegisterType<IMessageManager, MessageManager>();

            container.RegisterType<IBlockMultipleUninstallerView, BlockMultipleUninstallerView>();

            container.RegisterType<IFailedToDeleteFilesView, FaildedToDeleteFilesView>();

            // Registering the same interface again with no name replaces the transient mapping
            // above, so ISettingsService resolves to one shared SettingsService.
            container.RegisterType<ISettingsService, SettingsService>(new ContainerControlledLifetimeManager());

            // A singleton, so every consumer observes the same watcher instance.
            container.RegisterType<IIgnoreListMigrationErrorWatcher, IgnoreListMigrationErrorWatcher>(new ContainerControlledLifetimeManager());

            // A new view model each time, so ticks left by a window closed without OK are not
            // shown by the next one.
            container.RegisterType<IIgnoreListViewModel, IgnoreListWindowViewModel>();

            // The registry screen resolves its view model by the interface.
            container.RegisterType<IRegistryViewModel, RegistryViewModel>(new ContainerControlledLifetimeManager());
        }

        #endregion
    }
}
