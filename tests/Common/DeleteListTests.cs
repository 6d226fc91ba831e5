using System;
using System.IO;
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
        public void Analyze_DropsSystemFilesAndWildcardsWithoutReportingThem()
        {
            var list = new DeleteList { Path.Combine(root, "driver.SYS"), Path.Combine(root, "*.bin") };

            Assert.False(list.Analyze());
            Assert.Empty(list);
            Assert.Empty(list.Forbidden);
            Assert.Equal(0, list.TotalSize);
        }
    }
}
