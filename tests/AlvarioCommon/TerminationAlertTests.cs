using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Alvario.Common.TerminationProcesses;
using Alvario.Infrastructure.Collections;
using Alvario.Infrastructure.Enums.Settings;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Lorritra;
using Alvario.Infrastructure.RemoteConfiguration;
using Alvario.Infrastructure.TerminationProcesses;
using Alvario.Infrastructure.TerminationProcesses.Enums;
using Alvario.Infrastructure.TerminationProcesses.MetaData;
using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;
using Alvario.Infrastructure.TerminationProcesses.View;
using Alvario.Infrastructure.UserSettings;
using Xunit;

namespace Tests.AlvarioCommon
{
    /// <summary>
    /// The alert a cleanup waits on while the programs whose files it cleans still run; a running
    /// program here is a copy of sleep under a name of its own, so no other process matches it.
    /// </summary>
    public class TerminationAlertTests
    {
        [Fact]
        public async Task NothingRunning_NoAlert()
        {
            var view = new AlertView(null);
            var bundle = Bundle("cmpc-test-not-running", new Holder());

            TerminationAlertResult result = await new TerminationAlert(view, Keepers(bundle), new Settings()).WaitingForAllProcessesTermination();

            Assert.Equal(TerminationAlertState.QuitAllBySelf, result.TerminationAlertState);
            Assert.Empty(result.SkipProcessesBundleInfos);
            Assert.False(view.Shown);
            // Closed unshown, so no unseen window outlives the cleanup.
            Assert.True(view.Closed);
        }

        [Fact]
        public async Task SkipAll_LeavesTheRunningBundlesOutOfTheCleanup()
        {
            string name = Program();
            using (Process sleep = Start(name, "30"))
            {
                try
                {
                    var holder = new Holder();
                    var bundle = Bundle(name, holder);
                    var settings = new Settings();
                    var view = new AlertView(model => model.SkipAllCommand.Execute(null));

                    TerminationAlertResult result = await new TerminationAlert(view, Keepers(bundle), settings).WaitingForAllProcessesTermination();

                    Assert.Equal(TerminationAlertState.SkipAll, result.TerminationAlertState);
                    Assert.Equal(new[] { bundle }, result.SkipProcessesBundleInfos);
                    Assert.True(holder.Skipped);
                    Assert.True(view.Closed);
                    Assert.NotNull(settings.LastTimeTerminationAlertWasShownDate);
                    Assert.False(sleep.HasExited);
                }
                finally
                {
                    sleep.Kill();
                    sleep.WaitForExit();
                    File.Delete(Path.Combine(Path.GetTempPath(), name));
                }
            }
        }

        [Fact]
        public async Task AlertClosedByTheUser_CancelsTheCleanup()
        {
            string name = Program();
            using (Process sleep = Start(name, "30"))
            {
                try
                {
                    AlertView view = null;
                    view = new AlertView(_ => view.Close());

                    TerminationAlertResult result = await new TerminationAlert(view, Keepers(Bundle(name, new Holder())), new Settings())
                        .WaitingForAllProcessesTermination();

                    Assert.Equal(TerminationAlertState.Cancel, result.TerminationAlertState);
                    Assert.False(sleep.HasExited);
                }
                finally
                {
                    sleep.Kill();
                    sleep.WaitForExit();
                    File.Delete(Path.Combine(Path.GetTempPath(), name));
                }
            }
        }

        [Fact]
        public async Task ProgramClosedByTheUser_CleanupGoesOn()
        {
            string name = Program();
            using (Start(name, "1"))
            {
                var view = new AlertView(null);

                TerminationAlertResult result = await new TerminationAlert(view, Keepers(Bundle(name, new Holder())), new Settings())
                    .WaitingForAllProcessesTermination();

                Assert.True(view.Shown);
                Assert.Equal(TerminationAlertState.QuitAllBySelf, result.TerminationAlertState);
                Assert.Empty(result.SkipProcessesBundleInfos);
            }

            File.Delete(Path.Combine(Path.GetTempPath(), name));
        }

        private static string Program()
        {
            string name = "cmpc" + Guid.NewGuid().ToString("N").Substring(0, 8);
            File.Copy("/bin/sleep", Path.Combine(Path.GetTempPath(), name));
            return name;
        }

        // The copy carries its name only once it has replaced the forked runtime.
        private static Process Start(string name, string seconds)
        {
            Process process = Process.Start(Path.Combine(Path.GetTempPath(), name), seconds);
            SpinWait.SpinUntil(() => Process.GetProcessesByName(name).Length > 0, 5000);
            return process;
        }

        private static ProcessesBundleInfo Bundle(string processName, IProcessesBundleHolder holder)
        {
            return new ProcessesBundleInfo
            {
                Name = processName,
                Holder = holder,
                Processes = new List<IProcessItem> { new ProcessItem(processName, processName, ProcessType.FullName) }
            };
        }

        private static List<IProcessesBundleKeeper> Keepers(IProcessesBundleInfo bundle)
        {
            return new List<IProcessesBundleKeeper> { new ProcessesBundleKeeper(new List<IProcessesBundleInfo> { bundle }) };
        }

        private sealed class AlertView : ITerminationAlertView
        {
            private readonly Action<TerminationAlertViewModel> user;

            public AlertView(Action<TerminationAlertViewModel> user) => this.user = user;

            public bool Shown { get; private set; }
            public bool Closed { get; private set; }
            public object DataContext { get; set; }
            public Dispatcher Dispatcher => null;

            // As TerminationAlertView: a closed window answers as Cancel does.
            public void Close()
            {
                Closed = true;
                (DataContext as TerminationAlertViewModel)?.CloseCommand.Execute(null);
            }
            public bool? ShowDialog() => throw new NotSupportedException();

            public void Show()
            {
                Shown = true;
                user?.Invoke((TerminationAlertViewModel)DataContext);
            }
        }

        private sealed class Holder : IProcessesBundleHolder
        {
            public bool Skipped { get; private set; }
            public string Name { get; set; }
            public ICollection<IProcessItem> Processes { get; } = new List<IProcessItem>();
            public void Skip() => Skipped = true;
        }

        private sealed class Settings : IUserSettings
        {
            public DateTime? CMPCInstallDate => null;
            public DateTime LastUpdatedDate { get; set; }
            public int RemoteConfigurationRevision { get; set; }
            public long TotalCleaned { get; set; }
            public int StartJackDiscountDaysOffsetInstall { get; set; }
            public int StartJackDiscountDaysOffsetUpdate { get; set; }
            public string[] SpecialOfferForJackRegions { get; set; }
            public int SpecialOfferForJackDiscount { get; set; }
            public string SpecialOfferForJackCampaignName { get; set; }
            public DateTime? JackUpdateReceivedDate { get; set; }
            public LanguageList LanguageSettings { get; set; }
            public int SpecialOfferForJackMinimumLaunchesCount { get; set; }
            public bool IsSpecialOfferBanerForJackWasClosed { get; set; }
            public bool IsMothersDayBannerWasClosed { get; set; }
            public bool IsZenmeLioAnniversaryCampaignWasShown { get; set; }
            public string InterfaceLanguage { get; set; }
            public DateTime? LorritraUpdateReceivedDate { get; set; }
            public LorritraSettings LorritraSettings { get; set; }
            public XmlSerializableDictionary<string, bool> CloseablePromosClosedStatus { get; set; }
            public bool EnableSounds { get; set; }
            public bool MultiUninstallerWasFullyUsedAtOnce { get; set; }
            public ActivationTestType ActivationTestType { get; set; }
            public bool OnboardingFinishedSuccessfully { get; set; }
            public bool OnboardingEmailWasSent { get; set; }
            public string OnboardingUserEmail { get; set; }
            public bool ShouldHideBadgeForHelp { get; set; }
            public DateTime? LastTimeTerminationAlertWasShownDate { get; set; }
            public void Save(bool isBackup = true) { }
            public bool GetClosedStatus(string id) => false;
            public void SetClosedStatus(string id, bool status) { }

            public Task<RemoteConfigurationState> UpdateFromRemoteConfig(IRemoteConfigurationManager remoteConfigurationManager = null,
                IRemoteConfigurationHttpWebRequestFactory httpWebRequestFactory = null) => throw new NotSupportedException();
        }
    }
}
