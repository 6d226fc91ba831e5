using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Uninstall;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall;
using Alvario.Modules.Uninstall.AvailablePrograms;
using Alvario.Modules.Uninstall.InstalledApplication;
using Alvario.Modules.Uninstall.MultipleUninstaller;
using Microsoft.Win32;
using Unity;
using Xunit;

namespace Tests.Uninstall
{
    /// <summary>
    /// Uninstall entries planted in the current user's Uninstall key (Mono's emulated registry)
    /// and a temporary folder, found and removed through the module as the program registers it.
    /// </summary>
    public class UninstallTests : IDisposable
    {
        private const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";

        private readonly string id = "zq" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string folder;
        private readonly IUnityContainer container = new UnityContainer();

        public UninstallTests()
        {
            folder = Path.Combine(Path.GetTempPath(), id);
            Directory.CreateDirectory(folder);
            container.Resolve<Bootstrapper>().RegisterModule(typeof(UninstallModule));
        }

        private string Name => "Zq App " + id;

        private string Publisher => "Zq Soft " + id;

        private string AppFolder => Path.Combine(folder, "app");

        private string PublisherKey => @"Software\" + Publisher;

        public void Dispose()
        {
            foreach (var keyName in new[] { "a", "b", "c" })
            {
                Registry.CurrentUser.DeleteSubKeyTree(UninstallKey + "\\" + id + keyName, false);
            }

            Registry.CurrentUser.DeleteSubKeyTree(PublisherKey, false);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void Scan_ListsPlantedPrograms_SkipsNamelessAndSystemComponents()
        {
            Plant("a", Name, 100);
            Plant("b", null, 5);
            Plant("c", "Zq System " + id, 5, key => key.SetValue("SystemComponent", 1, RegistryValueKind.DWord));

            var planted = Scan().Temp.Where(program => program.InstalledProgramModel.BranchName.StartsWith(id)).ToList();

            var program = Assert.Single(planted);
            Assert.Equal(Name, program.Name);
            Assert.Equal(100 * 1024, program.Size);
        }

        [Fact]
        public void ProgramFromPath_FindsTheProgramInstalledThere()
        {
            Plant("a", Name, 1, key => key.SetValue("InstallLocation", AppFolder));

            var program = container.Resolve<ICommonInstalledProgramsExplorer>().GetInstalledProgramModelFromPath(Path.Combine(AppFolder, "bin", "app.exe"));

            Assert.Equal(Name, program.Name);
        }

        [Fact]
        public void Uninstall_RunsUninstallStringAndReportsTheProgramGone()
        {
            var changes = new List<InstalledApplicationChangedEventArgs>();
            var uninstaller = Uninstaller();
            uninstaller.OnApplicationChanged += (sender, e) => changes.Add(e);

            Uninstall(uninstaller);

            Assert.True(File.Exists(Path.Combine(folder, "ran")));
            var change = Assert.Single(Assert.Single(changes).ApplicationsChangesDictionary);
            Assert.Equal(Name, change.Key.Name);
            Assert.Equal(InstalledApplicationEventType.Deleted, change.Value);
            Assert.Equal(ProgramUninstallerState.WaitToSearch, change.Key.State);
        }

        [Fact]
        public void Uninstall_WhenTheTrialIsUsedUp_ShowsTheTrialWindowAndRunsNothing()
        {
            var uninstaller = Uninstaller();
            var shown = 0;
            uninstaller.IsNeedToShowTrialWindow = (viewModel, isClosing) => true;
            uninstaller.ShowTrialWindow = viewModel => shown++;

            uninstaller.UninstallCommand.Execute(null);

            Assert.Equal(1, shown);
            Assert.Equal(ProgramUninstallerState.WaitToUninstall, uninstaller.State);
            Assert.False(File.Exists(Path.Combine(folder, "ran")));
        }

        [Fact]
        public void Leftovers_SearchFindsFolderAndKeyOfRemovedProgram_CleanRemovesThem()
        {
            Directory.CreateDirectory(AppFolder);
            File.WriteAllText(Path.Combine(AppFolder, "settings.ini"), "x");
            using (var key = Registry.CurrentUser.CreateSubKey(PublisherKey + "\\" + Name))
            {
                key.SetValue("Setting", 1);
            }

            var uninstaller = Uninstaller();
            Uninstall(uninstaller);

            uninstaller.SearchLeftoversCommand.Execute(null);
            WaitFor(() => uninstaller.State == ProgramUninstallerState.WaitToClean);

            var found = uninstaller.ProgramLeftovers.SelectMany(root => root.Children).SelectMany(group => group.Children).Select(item => item.Id.Path).ToList();
            Assert.Contains(Path.GetFullPath(AppFolder), found);
            Assert.Contains(found, path => path.EndsWith(PublisherKey + "\\" + Name, StringComparison.OrdinalIgnoreCase));

            uninstaller.CleanLeftoversCommand.Execute(null);
            WaitFor(() => uninstaller.State == ProgramUninstallerState.Completed);

            Assert.False(Directory.Exists(AppFolder));
            Assert.Null(Registry.CurrentUser.OpenSubKey(PublisherKey + "\\" + Name));
            Assert.Empty(uninstaller.ProgramLeftovers);
        }

        [Fact]
        public void Refresh_FromAPoolThread_ChangesTheListOnTheContextTheViewModelWasBuiltOn()
        {
            Plant("a", Name, 1);
            var screen = new RecordingContext();
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(screen);
            var programs = container.Resolve<IAvailableProgramsViewModel>();
            SynchronizationContext.SetSynchronizationContext(previous);
            var changesOnScreen = new List<bool>();
            programs.View.CollectionChanged += (sender, e) => changesOnScreen.Add(screen.Running);
            var shown = new ManualResetEventSlim();
            programs.ScanCompleted += (sender, e) =>
            {
                if (e.ShowAllItems)
                {
                    shown.Set();
                }
            };

            // A pool thread that ran other work may still carry a context: the caller has none.
            Task.Run(() =>
            {
                SynchronizationContext.SetSynchronizationContext(null);
                programs.Refresh();
            }).Wait();

            Assert.True(shown.Wait(30000));
            Assert.Contains(programs.View, program => program.Name == Name);
            Assert.All(changesOnScreen, Assert.True);
        }

        private static void WaitFor(Func<bool> condition)
        {
            Assert.True(SpinWait.SpinUntil(condition, 30000));
        }

        private void Plant(string keyName, string displayName, int sizeKb, Action<RegistryKey> setMore = null)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(UninstallKey + "\\" + id + keyName))
            {
                if (displayName != null)
                {
                    key.SetValue("DisplayName", displayName);
                }

                key.SetValue("EstimatedSize", sizeKb, RegistryValueKind.DWord);
                setMore?.Invoke(key);
            }
        }

        private IAvailableProgramsViewModel Scan()
        {
            var programs = container.Resolve<IAvailableProgramsViewModel>();
            var shown = new ManualResetEventSlim();
            programs.ScanCompleted += (sender, e) =>
            {
                if (e.ShowAllItems)
                {
                    shown.Set();
                }
            };
            programs.Refresh();
            Assert.True(shown.Wait(30000));
            return programs;
        }

        /// <summary>
        /// A planted program with its install folder, publisher and an uninstall script that notes
        /// it ran and removes the program's Uninstall key, as Mono keeps it, a folder per key.
        /// </summary>
        private MultipleUninstallerViewModel Uninstaller()
        {
            var script = Path.Combine(folder, "uninstall.sh");
            var keyFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono/registry/CurrentUser", UninstallKey.ToLowerInvariant().Replace('\\', '/'), id + "a");
            File.WriteAllText(script, "#!/bin/sh\ntouch '" + Path.Combine(folder, "ran") + "'\nrm -rf '" + keyFolder + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x '" + script + "'").WaitForExit();
            Plant("a", Name, 1, key =>
            {
                key.SetValue("Publisher", Publisher);
                key.SetValue("InstallLocation", AppFolder);
                key.SetValue("UninstallString", script);
            });

            var programs = Scan();
            var program = programs.Temp.Single(item => item.Name == Name);
            programs.SelectedInstalledProgram(program.InstalledProgramModel);
            return new MultipleUninstallerViewModel(container, programs.Temp, null) { IsNeedToShowTrialWindow = (viewModel, isClosing) => false };
        }

        private void Uninstall(MultipleUninstallerViewModel uninstaller)
        {
            uninstaller.UninstallCommand.Execute(null);
            WaitFor(() => uninstaller.State == ProgramUninstallerState.WaitToSearch);
        }

        /// <summary>
        /// The screen's context: runs what is posted to it at once and tells whether a post is
        /// running.
        /// </summary>
        private sealed class RecordingContext : SynchronizationContext
        {
            public bool Running { get; private set; }

            public override void Post(SendOrPostCallback d, object state)
            {
                Running = true;
                d(state);
                Running = false;
            }
        }
    }
}
