using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CleanMyPCService;
using Xunit;

namespace Tests.Programs
{
    /// <summary>
    /// The service's recycle bin clean (what the trash monitor's CleanTrashes starts) over a bin
    /// planted under a temporary root.
    /// </summary>
    public sealed class RecycleBinCleanTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "recycle-" + Guid.NewGuid().ToString("N"));

        public RecycleBinCleanTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            File.WriteAllBytes(Path.Combine(root, "$r1.txt"), new byte[100]);
            File.WriteAllBytes(Path.Combine(root, "sub", "$r2.txt"), new byte[300]);
            CleanMyPCWacther.recycles = new List<string> { root };
        }

        public void Dispose()
        {
            CleanMyPCWacther.CleanFinished = null;
            if (Directory.Exists(root))
                Directory.Delete(root, true);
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
