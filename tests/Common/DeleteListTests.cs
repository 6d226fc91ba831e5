using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Common.Extensions;
using Common.FileRemover;
using Xunit;

namespace Tests.Common
{
    public class DeleteListTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "DeleteListTests-" + Guid.NewGuid().ToString("N"));

        public DeleteListTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "a", "b"));
            File.WriteAllBytes(Path.Combine(root, "top.bin"), new byte[5]);
            File.WriteAllBytes(Path.Combine(root, "a", "one.bin"), new byte[10]);
            File.WriteAllBytes(Path.Combine(root, "a", "b", "two.bin"), new byte[20]);
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        [Fact]
        public void Sizes_CoverTheWholeFolderTree()
        {
            Assert.Equal(35, DeleteList.ComputeDirectorySize(new DirectoryInfo(root), null));
            Assert.Equal(35, DeleteList.GetItemSize(root));
            Assert.Equal(10, DeleteList.GetItemSize(Path.Combine(root, "a", "one.bin")));
            Assert.Equal(0, DeleteList.GetItemSize(Path.Combine(root, "missing.bin")));
        }

        [Fact]
        public void Shredder_ErasesTheWholeFolder_AndCountsItsBytes()
        {
            var remover = new FullFileRemover { FilePath = Path.Combine(root, "a") };
            double lastProgress = 0;
            remover.ProgressTick += progress => lastProgress = progress;

            Assert.True(remover.StartShredder(FullFileRemover.Method.ThreeTimes));
            Assert.False(Directory.Exists(Path.Combine(root, "a")));
            Assert.Equal(30, remover.CleanSize);
            Assert.Equal(100, lastProgress);
            Assert.True(File.Exists(Path.Combine(root, "top.bin")));
        }

        [Fact]
        public void Shredder_ErasesWhatItCan_AndReportsAnUnreadableSubfolder()
        {
            string locked = Path.Combine(root, "a", "locked");
            Directory.CreateDirectory(locked);
            File.WriteAllBytes(Path.Combine(locked, "kept.bin"), new byte[1]);
            // Run as root, the tree goes to nobody and this thread checks access as nobody, so
            // the locked folder is unreadable to the shredder as it is to a plain user.
            Shell("chown -R 65534 '" + root + "' 2>/dev/null; chmod 000 '" + locked + "'");
            int fsuid = setfsuid(65534);
            try
            {
                Assert.False(new FullFileRemover { FilePath = Path.Combine(root, "a") }.StartShredder(FullFileRemover.Method.Once));
            }
            finally
            {
                setfsuid((uint)fsuid);
                Shell("chmod 700 '" + locked + "'");
            }

            Assert.False(File.Exists(Path.Combine(root, "a", "one.bin")));
            Assert.False(Directory.Exists(Path.Combine(root, "a", "b")));
            Assert.True(File.Exists(Path.Combine(locked, "kept.bin")));
        }

        [Fact]
        public void Shredder_RemovesAFolderLink_AndKeepsWhatItPointsAt()
        {
            string outside = Path.Combine(root, "outside");
            Directory.CreateDirectory(outside);
            File.WriteAllBytes(Path.Combine(outside, "kept.bin"), new byte[3]);
            Shell("ln -s '" + outside + "' '" + Path.Combine(root, "a", "link") + "'");

            Assert.True(new FullFileRemover { FilePath = Path.Combine(root, "a") }.StartShredder(FullFileRemover.Method.Once));
            Assert.False(Directory.Exists(Path.Combine(root, "a")));
            Assert.Equal(3, new FileInfo(Path.Combine(outside, "kept.bin")).Length);
        }

        [Fact]
        public void Shredder_RemovesAFileLink_AndKeepsWhatItPointsAt()
        {
            string outside = Path.Combine(root, "outside.bin");
            File.WriteAllBytes(outside, new byte[] { 1, 2, 3 });
            Shell("ln -s '" + outside + "' '" + Path.Combine(root, "a", "link.bin") + "'");

            Assert.True(new FullFileRemover { FilePath = Path.Combine(root, "a") }.StartShredder(FullFileRemover.Method.Once));
            Assert.False(Directory.Exists(Path.Combine(root, "a")));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(outside));
        }

        /// <summary>
        /// DeleteListInfo reads the system folders, which Mono leaves empty, so the rule that
        /// DeleteList and the shredder screen apply to its ForbiddenDirectoriesToDeleteIn is tried
        /// on its own.
        /// </summary>
        [Fact]
        public void ForbiddenFolders_RefuseThemselvesAndWhatLiesDirectlyInThem()
        {
            Assert.False(@"C:\Users\bob\Documents\report.txt".IsFolderOrDirectlyIn(@"c:\users"));
            Assert.True(@"C:\Users\bob".IsFolderOrDirectlyIn(@"c:\users"));
            Assert.True(@"C:\Windows\notepad.exe".IsFolderOrDirectlyIn(@"c:\windows\"));
            Assert.True(@"C:\Windows\".IsFolderOrDirectlyIn(@"c:\windows"));
            Assert.False(@"C:\WindowsTools\x".IsFolderOrDirectlyIn(@"c:\windows"));
        }

        [Fact]
        public void Analyze_DropsSystemFilesAndWildcardsWithoutReportingThem()
        {
            var list = new DeleteList { Path.Combine(root, "driver.SYS"), Path.Combine(root, "*.bin") };

            Assert.False(list.Analyze());
            Assert.Empty(list);
            Assert.Empty(list.Forbidden);
            Assert.Equal(0, list.TotalSize);
        }

        [DllImport("libc")]
        private static extern int setfsuid(uint uid);

        private static void Shell(string command)
        {
            Process.Start("sh", "-c \"" + command + "\"").WaitForExit();
        }
    }
}
