using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CleanMyPC.Common;
using CleanMyPCService;
using CleanMyPCService.WCFServices.TrashMonitor;
using Xunit;

namespace Tests.Programs
{
    /// <summary>
    /// The service's recycle bin watch over a bin planted under a temporary root: the full-bin
    /// alert, the clean-up pop-up it starts and the clean the trash monitor's CleanTrashes starts.
    /// </summary>
    public sealed class RecycleBinTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "recycle-" + Guid.NewGuid().ToString("N"));

        public RecycleBinTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            File.WriteAllBytes(Path.Combine(root, "$r1.txt"), new byte[100]);
            File.WriteAllBytes(Path.Combine(root, "sub", "$r2.txt"), new byte[300]);
            CleanMyPCWacther.recycles = new List<string> { root };
        }

        public void Dispose()
        {
            CleanMyPCWacther.CleanFinished = null;
            CleanMyPCWacther.TrashSizeChanged = null;
            CleanMyPCWacther.DoRecycleMonitoring = false;
            CleanMyPCWacther.RecycleBinChanged = false;
            CleanMyPCWacther.RecycleBinTimerElapsed = false;
            UserSettings.Current = null;
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        [Fact]
        public void TheFullBinAlert_WaitsAfterASkip_AndForTheChosenCheckTime_ButNotWhenTheTimerForcesIt()
        {
            CleanMyPCWacther.RefreshTrashSize();
            int alerts = 0;
            CleanMyPCWacther.TrashSizeChanged = size => alerts++;
            CleanMyPCWacther.DoRecycleMonitoring = true;
            CleanMyPCWacther.RecycleBinChanged = true;
            CleanMyPCWacther.RecycleBinTimerElapsed = true;
            RecycleDetector detector = new RecycleDetector();

            CleanMyPCWacther.RaiseTrashSizeChanged(CleanMyPCWacther.TrashSize);
            Assert.Equal(1, alerts);

            // The clean-up window's Skip: custom command 134.
            detector.SetInterval((int)CleanMyPCWacther.RecycleBinState.RestartWatcher);
            CleanMyPCWacther.RaiseTrashSizeChanged(CleanMyPCWacther.TrashSize);
            Assert.Equal(1, alerts);
            CleanMyPCWacther.RaiseTrashSizeChanged(CleanMyPCWacther.TrashSize, true);
            Assert.Equal(2, alerts);
            CleanMyPCWacther.RaiseTrashSizeChanged(CleanMyPCWacther.TrashSize);
            Assert.Equal(3, alerts);

            // "Check today": nothing until the check's timer runs out.
            detector.SetInterval((int)CleanMyPCWacther.RecycleBinState.CheckToday);
            detector.StopTimer();
            CleanMyPCWacther.RaiseTrashSizeChanged(CleanMyPCWacther.TrashSize, true);
            Assert.Equal(3, alerts);
        }

        [Fact]
        public void ABinOverTheLimit_WithNoWindowRegistered_StartsTheProgramsPopUpWithItsSize_OnceAtATime()
        {
            UserSettings.Current = new UserSettings { AdvancedRecycleMonitorSize = 400 };
            CleanMyPCWacther.RefreshTrashSize();
            CleanMyPCWacther.DoRecycleMonitoring = true;
            CleanMyPCWacther.RecycleBinChanged = true;
            CleanMyPCWacther.RecycleBinTimerElapsed = true;
            new TrashMonitorNTService();

            using (ProgramLaunches launches = new ProgramLaunches())
            {
                // At the limit, no pop-up; past it, one, which the next alerts don't repeat.
                CleanMyPCWacther.RaiseTrashSizeChanged(CleanMyPCWacther.TrashSize, true);
                Assert.Empty(launches.Started);

                File.WriteAllBytes(Path.Combine(root, "$r3.txt"), new byte[1]);
                CleanMyPCWacther.RefreshTrashSize();
                CleanMyPCWacther.RaiseTrashSizeChanged(CleanMyPCWacther.TrashSize, true);
                CleanMyPCWacther.RaiseTrashSizeChanged(CleanMyPCWacther.TrashSize, true);

                Assert.Equal(new[] { ProgramLaunches.ProgramPath + " -TrashCleanup 401" }, launches.Started);
            }
        }

        [Fact]
        public void StartClean_DeletesWhatFitsTheAllowance_AndTheFoldersOnlyOnceAllIsGone()
        {
            CleanMyPCWacther.RefreshTrashSize();
            Assert.Equal(400, CleanMyPCWacther.TrashSize);

            long cleaned;
            bool skipped;
            Clean(150, out cleaned, out skipped);
            Assert.Equal(100, cleaned);
            Assert.True(skipped);
            Assert.True(File.Exists(Path.Combine(root, "sub", "$r2.txt")));
            Assert.Equal(300, CleanMyPCWacther.TrashSize);

            Clean(-1, out cleaned, out skipped);
            Assert.Equal(300, cleaned);
            Assert.False(skipped);
            Assert.False(Directory.Exists(Path.Combine(root, "sub")));
            Assert.Equal(0, CleanMyPCWacther.TrashSize);
        }

        private static void Clean(long availableSize, out long cleaned, out bool skipped)
        {
            long cleanedSize = -1;
            bool limitationDenied = false;
            using (ManualResetEventSlim finished = new ManualResetEventSlim())
            {
                CleanMyPCWacther.CleanFinished = (size, limitation, security) =>
                {
                    cleanedSize = size;
                    limitationDenied = limitation;
                    finished.Set();
                };
                CleanMyPCWacther.StartClean(availableSize);
                Assert.True(finished.Wait(TimeSpan.FromSeconds(10)));
            }

            // The clean rescans the bins after it reports; its result is read once that is done.
            SpinWait.SpinUntil(() => !CleanMyPCWacther.cleaningInProgress, TimeSpan.FromSeconds(10));
            cleaned = cleanedSize;
            skipped = limitationDenied;
        }
    }
}
