using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Alvario.Data.FlashScannerData.DAL;
using Alvario.Data.FlashScannerData.Entities;
using Alvario.Infrastructure.Activation.Enums;
using Alvario.Infrastructure.Activation.Services;
using Alvario.Infrastructure.MessageManager;
using Alvario.Infrastructure.TerminationProcesses.Enums;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.FlashScanner.InfectedItems.ViewModel;
using Alvario.Modules.MyComputer.FlashScanner.Model;
using Alvario.Modules.MyComputer.FlashScanner.Services;
using Alvario.Modules.MyComputer.FlashScanner.ViewModel;
using Alvario.Modules.MyComputer.ViewModel.IgnoreList;
using Alvario.Modules.MyComputer.ViewModel.TrashItem;
using Xunit;

namespace Tests.MyComputer
{
    /// <summary>
    /// Scan and clean through the engine as the program joins it, on folders planted under a
    /// temporary root and a junk database that names only them.
    /// </summary>
    public sealed class FlashScannerTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "flashscanner-" + Guid.NewGuid().ToString("N"));
        private readonly FlashScannerModel model = new FlashScannerModel();
        private readonly TrialActivationInspector activation = new TrialActivationInspector();
        private readonly FlashScannerInspector inspector;
        private readonly ScannerIgnoreListController ignoreList;
        private readonly FlashScannerService service;

        public FlashScannerTests()
        {
            Plant("cache/a.tmp", 10);
            Plant("cache/sub/b.tmp", 20);
            Plant("cache/sub/deep/c.tmp", 30);
            Plant("logs/x.log", 5);
            Plant("logs/y.txt", 7);
            Plant("keep.dat", 3);

            var databasePath = Path.Combine(root, "junk.db");
            using (var connection = FlashScannerDatabase.Open(databasePath))
            {
                var paths = new TrashPathRepository(connection);
                foreach (var shipped in paths.GetAll())
                {
                    paths.Delete(shipped);
                }
                var group = new TrashGroupEntity { Name = "Test junk", TrashKey = "TestJunk" };
                new TrashGroupRepository(connection).InsertOrUpdate(group);
                var dataSource = new TrashDataSourceEntity { Name = "Planted", TrashGroupId = group.Id };
                new TrashDataSourceRepository(connection).InsertOrUpdate(dataSource);
                paths.InsertOrUpdate(new TrashPathEntity { TrashDataSourceId = dataSource.Id, DirectoryPath = Path.Combine(root, "cache"), SearchPattern = "*", ActionKey = "DeleteFilesRecursive" });
                paths.InsertOrUpdate(new TrashPathEntity { TrashDataSourceId = dataSource.Id, DirectoryPath = Path.Combine(root, "logs"), SearchPattern = "*.log", ActionKey = "DeleteFiles" });
            }

            inspector = new FlashScannerInspector(model, activation);
            // One ignore list for the engine and the ignore list window, as MyComputerModule registers it.
            ignoreList = new ScannerIgnoreListController(Path.Combine(root, "ignorelist.txt"));
            service = new FlashScannerService(ignoreList) { DatabasePath = databasePath };
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        [Fact]
        public async Task Scan_FindsPlantedJunkUnderItsGroupAndPath()
        {
            var result = await Scan();

            var group = Assert.Single(result.TrashGroupScannerResults);
            Assert.Equal("TestJunk", group.TrashGroup.TrashKey);
            var paths = Assert.Single(group.TrashDataSourceScannerResults).TrashPathScannerResults;
            Assert.Equal(new[] { Path.Combine(root, "cache"), Path.Combine(root, "logs") }, paths.Select(path => path.TrashPath.DirectoryPath));
            Assert.Equal((3L, 60L), (paths[0].Count, paths[0].Size));
            Assert.Equal(new[] { "a.tmp", "sub" }, paths[0].TrashPathRemains.Select(remain => Path.GetFileName(remain.FullName)).OrderBy(name => name));
            Assert.Equal(new[] { Path.Combine(root, "logs", "x.log") }, paths[1].FlatCleanFiles().Select(file => file.FullName));
            Assert.Equal((4L, 65L), (result.Count, result.Size));
            Assert.DoesNotContain(paths.SelectMany(path => path.FlatCleanFiles()), file => file.FullName.EndsWith("keep.dat") || file.FullName.EndsWith("y.txt"));
        }

        [Fact]
        public async Task Clean_DeletesTheCheckedEntriesAndReportsTheSizeCleaned()
        {
            var screen = new ScreenViewModel(model, service, inspector);
            await screen.RunScan();
            var changes = new List<string>();
            screen.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);
            Remains(screen.TrashHeaderResultViewModel).Single(remain => remain.Name == "sub").IsChecked = false;

            Assert.Equal(new[] { nameof(screen.TrashHeaderResultViewModel) }, changes.ToArray());
            Assert.Equal((2L, 15L), (screen.TrashHeaderResultViewModel.SelectedCount, screen.TrashHeaderResultViewModel.SelectedSize));
            Assert.Null(screen.TrashHeaderResultViewModel.Children.Single().IsChecked);

            await screen.RunClean();

            Assert.Equal(15L, screen.CleanerResultViewModel.Size);
            Assert.Empty(screen.CleanerResult.FailedToDeleteFileModels);
            Assert.False(File.Exists(Path.Combine(root, "cache", "a.tmp")) || File.Exists(Path.Combine(root, "logs", "x.log")));
            Assert.True(File.Exists(Path.Combine(root, "cache", "sub", "deep", "c.tmp")) && File.Exists(Path.Combine(root, "logs", "y.txt")));
        }

        [Fact]
        public async Task IgnoredEntry_IsNotFoundAgain_AndTheListIsKept()
        {
            var header = new TrashHeaderResultViewModel(await Scan());
            var sub = Remains(header).Single(remain => remain.Name == "sub");

            Assert.True(sub.Remove());
            service.AddToIgnoreList(sub.IgnoreListKey);

            Assert.Equal(15L, header.Size);
            var rescan = await Scan();
            Assert.Equal((2L, 15L), (rescan.Count, rescan.Size));
            Assert.True(new ScannerIgnoreListController(Path.Combine(root, "ignorelist.txt")).IsIgnored(Path.Combine(root, "cache", "sub")));
            Assert.False(header.Remove());
        }

        [Fact]
        public async Task IgnoreListWindow_ListsTheIgnoredEntry_TakesItOutOnceConfirmed_AndAddsAPickedFolder()
        {
            var sub = Remains(new TrashHeaderResultViewModel(await Scan())).Single(remain => remain.Name == "sub");
            service.AddToIgnoreList(sub.IgnoreListKey);
            ignoreList.Add(IgnoreListViewModel.LanguageItemPrefix + "de");
            var window = new IgnoreListWindow(ignoreList);

            Assert.Equal(new[] { sub.IgnoreListKey }, window.IgnoredItems);

            window.SelectedIgnoredItem = sub.IgnoreListKey;
            window.RemoveIgnoredItemCommand.Execute(null);
            Assert.Equal(new[] { sub.IgnoreListKey }, window.IgnoredItems);
            window.Answer = true;
            window.RemoveIgnoredItemCommand.Execute(null);
            Assert.Empty(window.IgnoredItems);
            var found = await Scan();
            Assert.Equal((4L, 65L), (found.Count, found.Size));

            window.RemoveIgnoredItemCommand.Execute(null);
            Assert.Equal(new[] { MessageTypes.DeleteIgnoreListItem, MessageTypes.DeleteIgnoreListItem, MessageTypes.IgnoreListEmpty }, window.Shown.ToArray());

            window.Folder = Path.Combine(root, "logs");
            window.AddFolderCommand.Execute(null);
            Assert.Equal(new[] { window.Folder }, window.IgnoredItems);
            var rescan = await Scan();
            Assert.Equal((3L, 60L), (rescan.Count, rescan.Size));
            Assert.True(new ScannerIgnoreListController(Path.Combine(root, "ignorelist.txt")).IsIgnored(window.Folder));
        }

        [Fact]
        public async Task FileRemovedByHand_IsGoneFromItsEntryAndFromLaterScans()
        {
            var header = new TrashHeaderResultViewModel(await Scan());
            var sub = Remains(header).Single(remain => remain.Name == "sub");
            var file = sub.TrashPathRemain.CleanFiles.Single(cleanFile => cleanFile.FullName.EndsWith("b.tmp"));

            File.Delete(file.FullName);
            sub.RemoveCleanFile(file);

            Assert.Equal((1L, 30L), (sub.Count, sub.Size));
            Assert.Equal(45L, header.Size);
            Assert.Equal(45L, (await Scan()).Size);
        }

        [Fact]
        public async Task Clean_OnAnUnactivatedCopy_StopsWhereTheTrialAllowanceEnds()
        {
            var callBacks = new List<ActivationInspectorCallBack>();
            inspector.InspectorCallBack = callBacks.Add;
            var scannerResult = await Scan();
            activation.Allowance = 60;

            Assert.True(await inspector.InitializeClean(scannerResult.Size, scannerResult.Count, () => Task.CompletedTask));
            inspector.StartClean();
            var cleanerResult = await service.Clean(scannerResult, inspector, false);

            Assert.Equal(60L, cleanerResult.Size);
            Assert.True(File.Exists(Path.Combine(root, "logs", "x.log")));
            Assert.True(model.IsCancellationRequested);
            Assert.Equal(new[] { ActivationInspectorCallBack.StopScanOrClean, ActivationInspectorCallBack.Activate }, callBacks.ToArray());

            activation.Allowance = 0;
            Assert.False(await inspector.InitializeClean(5, 1, () => Task.CompletedTask));
        }

        private async Task<ScannerResult> Scan()
        {
            inspector.StartScan();
            return await service.Scan(inspector);
        }

        private static IEnumerable<TrashPathRemainViewModel> Remains(TrashItemViewModel item)
        {
            return item.Children.SelectMany(child => child is TrashPathRemainViewModel remain ? new[] { remain } : Remains(child));
        }

        private void Plant(string relativePath, int size)
        {
            var path = Path.Combine(root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, new byte[size]);
        }

        /// <summary>
        /// The screen's own steps, as the module's view model runs them.
        /// </summary>
        private sealed class ScreenViewModel : FlashScannerViewModel
        {
            public ScreenViewModel(FlashScannerModel model, FlashScannerService service, FlashScannerInspector inspector) : base(model, service, inspector)
            {
            }

            public Task RunScan() => Scan(null);

            public async Task RunClean()
            {
                var terminationCheckResult = await TerminationAlert(null, null);
                Assert.Equal(TerminationAlertState.QuitAllBySelf, terminationCheckResult.TerminationAlertState);
                await Clean(terminationCheckResult.ScannerResult);
            }
        }

        /// <summary>
        /// The ignore list window with the user's answers in place of the program's dialogs.
        /// </summary>
        private sealed class IgnoreListWindow : IgnoreListViewModel
        {
            public IgnoreListWindow(ScannerIgnoreListController ignoreList) : base(ignoreList)
            {
            }

            public string Folder { get; set; }

            public bool Answer { get; set; }

            public List<MessageTypes> Shown { get; } = new List<MessageTypes>();

            protected override string PickFolder() => Folder;

            protected override bool ShowMessage(MessageTypes messageType)
            {
                Shown.Add(messageType);
                return Answer;
            }
        }

        /// <summary>
        /// An unactivated copy with a trial allowance in bytes, by default the program's own My
        /// Computer allowance (kept in KB); its activation window is never answered with an activation.
        /// </summary>
        private sealed class TrialActivationInspector : IMyComputerActivationInspector
        {
            private long used;

            public long Allowance { get; set; } = Alvario.Common.ApplicationConstants.TrialConstants.CleanMyComputer * 1024;
            public Action<ActivationInspectorCallBack> InspectorCallBack { get; set; }
            public bool IsActivated => false;
            public bool LimitIsOver => used >= Allowance;

            public void Initialize(long sizeCanBeCleaned, long countCanBeCleaned)
            {
            }

            public bool UpdateStorageValue(long sizeWillBeCleaned, long countWillBeCleaned)
            {
                if (used + sizeWillBeCleaned > Allowance)
                {
                    return false;
                }
                used += sizeWillBeCleaned;
                return true;
            }

            public Task<ActivationState> ShowActivationWindowsAfter() => Task.FromResult(ActivationState.InActive);

            public Task<ActivationState> ShowActivationWindowsBefore() => Task.FromResult(ActivationState.InActive);

            public void Dispose()
            {
            }
        }
    }
}
