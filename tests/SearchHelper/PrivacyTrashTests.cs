using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using SearchHelper.PrivacyFinder;
using SearchHelper.PrivacyModule;
using Xunit;

namespace Tests.SearchHelper
{
    public class PrivacyTrashTests
    {
        [Fact]
        public async Task Scanner_ListsWhatThePatternNames_AndCleanerRemovesIt()
        {
            string root = Path.Combine(Path.GetTempPath(), "privacy-" + Guid.NewGuid().ToString("N"));
            string[] files =
            {
                Path.Combine(root, "Profile 1", "Cache", "a.tmp"),
                Path.Combine(root, "Profile 2", "Cache", "b.tmp"),
            };
            string folder = Path.Combine(root, "Profile 2", "Cache", "index");
            string other = Path.Combine(root, "Other", "Cache", "c.tmp");

            try
            {
                foreach (string file in files.Concat(new[] { other, Path.Combine(folder, "d.tmp") }))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllText(file, "x");
                }

                var pattern = new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(root, "Prof*", "Cache"));
                var items = new PrivacyTrashScaner().GetPathPrivacyTrashItems(pattern, CancellationToken.None);

                Assert.Equal(files.Concat(new[] { folder }).OrderBy(p => p), items.Select(item => item.TrashItem.Path).OrderBy(p => p));
                Assert.IsType<FolderPrivacyTrashItem>(items.Single(item => item.TrashItem.Path == folder).TrashItem);

                var cleaner = new PrivacyTrashCleaner();
                foreach (PrivacyTrashItem item in items)
                    Assert.True(await cleaner.Remove(item));

                Assert.All(items, item => Assert.True(item.IsRemoved));
                Assert.False(files.Any(File.Exists) || Directory.Exists(folder));
                Assert.True(Directory.Exists(Path.Combine(root, "Profile 1", "Cache")) && File.Exists(other));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public async Task Controller_ScansEachKindOfTraceOfAProgram_AndCleansWhatItFound()
        {
            string root = Path.Combine(Path.GetTempPath(), "privacy-" + Guid.NewGuid().ToString("N"));
            string history = Path.Combine(root, "History", "h.dat");
            string cache = Path.Combine(root, "Cache", "c.tmp");

            try
            {
                foreach (string file in new[] { history, cache })
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllText(file, "x");
                }

                var entity = new PrivacyEntity("Planted", "", root, "1.0", true, null, new Dictionary<PrivacyInfoType, List<PrivacySearchPattern>>
                {
                    { PrivacyInfoType.History, new List<PrivacySearchPattern> { new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.GetDirectoryName(history)) } },
                    { PrivacyInfoType.Cache, new List<PrivacySearchPattern> { new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.GetDirectoryName(cache)) } },
                    { PrivacyInfoType.Cookies, new List<PrivacySearchPattern> { new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(root, "Cookies")) } },
                });
                var tree = new PrivacyViewModel();
                var program = new PrivacyEntityViewModel(tree, entity);
                tree.AddChildren(new[] { program });
                var controller = new PrivacyController(null) { PrivacyViewModel = tree };

                await controller.Scan(CancellationToken.None);

                var records = program.Children.Cast<PrivacyEntityRecordViewModel>().ToDictionary(record => record.InfoType);
                Assert.Equal(history, Assert.Single(records[PrivacyInfoType.History].PrivacyTrashItems).TrashItem.Path);
                Assert.Equal(cache, Assert.Single(records[PrivacyInfoType.Cache].PrivacyTrashItems).TrashItem.Path);
                Assert.False(records[PrivacyInfoType.Cookies].IsEnabled);
                Assert.True(program.IsEnabled && program.IsChecked == true);

                Assert.True(await controller.Clean(null, null, CancellationToken.None));

                Assert.False(File.Exists(history) || File.Exists(cache));
                Assert.All(records.Values, record => Assert.Empty(record.PrivacyTrashItems));
                Assert.False(program.IsEnabled);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// The screen's tree reads IsEnabled of each row: a scan's end tells the program and each
        /// kind of trace to read it again.
        /// </summary>
        [Fact]
        public async Task Controller_ScanEnd_TellsEachRowItsIsEnabled()
        {
            string root = Path.Combine(Path.GetTempPath(), "privacy-" + Guid.NewGuid().ToString("N"));
            string history = Path.Combine(root, "History", "h.dat");

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(history));
                File.WriteAllText(history, "x");

                var entity = new PrivacyEntity("Planted", "", root, "1.0", true, null, new Dictionary<PrivacyInfoType, List<PrivacySearchPattern>>
                {
                    { PrivacyInfoType.History, new List<PrivacySearchPattern> { new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.GetDirectoryName(history)) } },
                    { PrivacyInfoType.Cookies, new List<PrivacySearchPattern> { new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(root, "Cookies")) } },
                });
                var tree = new PrivacyViewModel();
                var program = new PrivacyEntityViewModel(tree, entity);
                tree.AddChildren(new[] { program });
                var told = new List<object>();
                foreach (PrivacyTreeViewModel row in program.Children.Concat(new[] { program }))
                    row.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(PrivacyTreeViewModel.IsEnabled)) lock (told) told.Add(sender); };
                Assert.False(program.IsEnabled);

                await new PrivacyController(null) { PrivacyViewModel = tree }.Scan(CancellationToken.None);

                Assert.True(program.IsEnabled);
                Assert.Contains(program, told);
                Assert.All(program.Children, record => Assert.Contains(record, told));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void Scanner_PatternThatIsNoPath_GivesNothing()
        {
            var pattern = new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q0zm1ttLA7WBb21s#");

            Assert.Empty(new PrivacyTrashScaner().GetPathPrivacyTrashItems(pattern, CancellationToken.None));
        }

        [Fact]
        public async Task RegistryItem_IsFound_AndRemoved()
        {
            string parent = @"Software\Tests.SearchHelper." + Guid.NewGuid().ToString("N");

            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(parent + @"\TypedPaths"))
                    key.SetValue("url1", @"C:\Secret");

                var pattern = new PrivacySearchPattern(PrivacySearchPatternType.Registry, @"HKEY_CURRENT_USER\" + parent + @"\TypedPaths");
                var items = new PrivacyTrashScaner().GetRegistryPrivacyTrashItems(pattern);

                Assert.IsType<RegistryPrivacyTrashItem>(Assert.Single(items).TrashItem);
                Assert.True(await new PrivacyTrashCleaner().Remove(items[0]));

                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(parent + @"\TypedPaths"))
                    Assert.Null(key);
                Assert.Empty(new PrivacyTrashScaner().GetRegistryPrivacyTrashItems(pattern));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(parent, false);
            }
        }
    }
}
