using System;
using System.IO;
using System.Threading;
using CleanMyPCService.WCFServices.SecureErase;
using Common.FileRemover;
using Common.SecureEraseNTServiceReference;
using SecureEraseDropAgent.Eraser;
using Xunit;

namespace Tests.Programs
{
    /// <summary>
    /// The drop agent's erase service, with a window of the test's own. Dropped paths join its
    /// list through DeleteList's analysis, whose system places can't be read under Mono
    /// (DeleteListInfo needs the Windows folders), so the list is handed in as analysed.
    /// </summary>
    public sealed class SecureEraseTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "secure-erase-" + Guid.NewGuid().ToString("N"));
        private readonly Window window = new Window();
        private readonly SecureEraseNTService service;

        public SecureEraseTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "folder"));
            File.WriteAllBytes(Path.Combine(root, "folder", "a.bin"), new byte[100]);
            File.WriteAllBytes(Path.Combine(root, "folder", "b.bin"), new byte[200]);
            File.WriteAllBytes(Path.Combine(root, "c.bin"), new byte[100]);
            DeleteList files = new DeleteList();
            foreach (string path in new[] { Path.Combine(root, "folder"), Path.Combine(root, "c.bin") })
            {
                files.Add(path);
                files.ToDelete.Add(path, DeleteList.GetItemSize(path));
                files.TotalSize += files.ToDelete[path];
            }
            service = new SecureEraseNTService(files);
            service.RegisterWindow(window);
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        [Fact]
        public void Erase_ShredsWhatFitsTheAllowance_ReportsItsSizeAndTheLimitation_AndEmptiesTheList()
        {
            service.EraseFiles(350);

            Assert.Equal((300L, 1, true, false), window.Finished());
            Assert.False(Directory.Exists(Path.Combine(root, "folder")));
            Assert.True(File.Exists(Path.Combine(root, "c.bin")));

            string missing = Path.Combine(root, "missing.bin");
            Assert.True(service.AddFilesOrDirectoriesToDelete(new[] { missing }));
            Assert.Equal(new[] { missing }, window.Missing);
            Assert.Equal(0, window.Size);
        }

        /// <summary>
        /// The drop agent's own callback as the window. Its news of added or refused paths can't be
        /// heard under Mono: those handlers log through the agent's App, a WPF type.
        /// </summary>
        [Fact]
        public void DropAgent_HearsItsDropErased_AndHandsThosePathsOverAgainAfterwards()
        {
            SecureEraseAppServiceAsCallback agent = new SecureEraseAppServiceAsCallback();
            string[] dropped = { Path.Combine(root, "folder"), Path.Combine(root, "c.bin") };
            agent.StoredPaths.AddRange(dropped);
            ManualResetEventSlim finished = new ManualResetEventSlim();
            (long, int, bool, bool) result = default;
            double progress = 0;
            agent.CleaningProgressChanged = currentProgress => progress = currentProgress;
            agent.CleaningFinished = (cleanedSize, items, limitation, security) => { result = (cleanedSize, items, limitation, security); finished.Set(); };
            service.RegisterWindow(agent);
            Assert.Empty(agent.GetNotStoredPaths(dropped));

            service.EraseFiles(1000);

            Assert.True(finished.Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal((400L, 2, false, false), result);
            Assert.Equal(100, progress);
            Assert.False(Directory.Exists(dropped[0]) || File.Exists(dropped[1]));
            Assert.Equal(dropped, agent.GetNotStoredPaths(dropped));
        }

        private sealed class Window : ISecureEraseNTServiceCallback
        {
            private readonly ManualResetEventSlim finished = new ManualResetEventSlim();
            private (long, int, bool, bool) result;

            public string[] Missing { get; private set; }

            public long Size { get; private set; } = -1;

            public (long, int, bool, bool) Finished()
            {
                Assert.True(finished.Wait(TimeSpan.FromSeconds(30)));
                return result;
            }

            public void ReportCannotEraseFiles(string[] paths, bool accessDenied)
            {
                if (!accessDenied)
                    Missing = paths;
            }

            public void ReportFilesChangingFinished(long currentSize) => Size = currentSize;

            public void ProgressChanged(double currentProgress)
            {
            }

            public void CleanFinished(long cleanedSize, int numberOfCleanedItems, bool limitationDenied, bool securityDenied)
            {
                result = (cleanedSize, numberOfCleanedItems, limitationDenied, securityDenied);
                finished.Set();
            }

            public void ExecuteCommand(int command)
            {
            }
        }
    }
}
