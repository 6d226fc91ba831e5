using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Alvario.Common.TerminationProcesses;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.MyComputer.FlashScanner.Services;
using Alvario.Infrastructure.TerminationProcesses;
using Alvario.Infrastructure.TerminationProcesses.View;
using Alvario.Modules.MyComputer.Core.FlashScannerEvents;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.FlashScanner.InfectedItems.ViewModel;
using Alvario.Modules.MyComputer.FlashScanner.Interfaces;
using Alvario.Modules.MyComputer.FlashScanner.Model;
using Alvario.Modules.MyComputer.FlashScanner.TerminationProcesses;
using Alvario.Modules.MyComputer.ViewModel.TrashItem;

namespace Alvario.Modules.MyComputer.FlashScanner.ViewModel
{
    /// <summary>
    /// The junk scan screen without its views: runs the scan and the clean through the service,
    /// shows the result as a tree whose checked entries are cleaned, and keeps items out of later
    /// scans. A module's view model derives from it and adds its own states.
    /// </summary>
    public abstract class FlashScannerViewModel : ViewModelBase
    {
        private ICommand scanCommand;
        private ICommand cleanCommand;
        private TrashHeaderResultViewModel trashHeaderResultViewModel;
        private ScannerResultTreeModel scannerResultTreeModel;
        private bool isBusy;

        protected FlashScannerViewModel(IFlashScannerModel model, IFlashScannerService flashScannerService, IFlashScannerInspector flashScannerInspector)
        {
            Model = model;
            FlashScannerService = flashScannerService;
            FlashScannerInspector = flashScannerInspector;
            flashScannerService.ScanProgressChanged += (sender, e) => FlashScannerServiceOnScanProgressChanged(sender, e);
            flashScannerService.CurrentPathChanged += (sender, e) => FlashScannerServiceOnCurrentPathChanged(sender, e);
            flashScannerService.ScanningSizeChanged += (sender, e) => FlashScannerServiceOnScanningSizeChanged(sender, e);
            flashScannerService.CleanProgressChanged += (sender, e) => FlashScannerServiceOnCleanProgressChanged(sender, e);
            StopScanCommand = new CommandModel(_ => FlashScannerInspector.Stop());
            StopCleanCommand = new CommandModel(_ => FlashScannerInspector.Stop());
            CleanerResultViewModel = new CleanerResultViewModel();
            SetScannerResult(new ScannerResult());
        }

        public IFlashScannerModel Model { get; }
        public IFlashScannerService FlashScannerService { get; }
        public IFlashScannerInspector FlashScannerInspector { get; }
        public CleanerResultViewModel CleanerResultViewModel { get; }
        /// <summary>
        /// What the last clean removed and could not remove; null before the first clean.
        /// </summary>
        public CleanerResult CleanerResult { get; private set; }
        public ICommand StopScanCommand { get; }
        public ICommand StopCleanCommand { get; }

        public ICommand ScanCommand
        {
            get => scanCommand;
            set
            {
                scanCommand = value;
                RaisePropertyChanged(nameof(ScanCommand));
            }
        }

        public ICommand CleanCommand
        {
            get => cleanCommand;
            set
            {
                cleanCommand = value;
                RaisePropertyChanged(nameof(CleanCommand));
            }
        }

        public TrashHeaderResultViewModel TrashHeaderResultViewModel
        {
            get => trashHeaderResultViewModel;
            private set
            {
                trashHeaderResultViewModel = value;
                RaisePropertyChanged(nameof(TrashHeaderResultViewModel));
            }
        }

        public ScannerResultTreeModel ScannerResultTreeModel
        {
            get => scannerResultTreeModel;
            set
            {
                scannerResultTreeModel = value;
                RaisePropertyChanged(nameof(ScannerResultTreeModel));
            }
        }

        protected bool CanScan(object data)
        {
            return !isBusy;
        }

        protected bool CanClean()
        {
            return !isBusy && TrashHeaderResultViewModel.SelectedCount > 0;
        }

        /// <summary>
        /// A stopped scan still shows what it found so far.
        /// </summary>
        protected virtual async Task Scan(object data)
        {
            isBusy = true;
            try
            {
                FlashScannerInspector.StartScan();
                SetScannerResult(await FlashScannerService.Scan(FlashScannerInspector));
            }
            finally
            {
                FlashScannerInspector.FinishScan();
                isBusy = false;
            }
        }

        protected virtual Task Clean()
        {
            return Clean(TrashHeaderResultViewModel.GetSelectedScannerResult());
        }

        protected virtual async Task Clean(ScannerResult scannerResult)
        {
            isBusy = true;
            try
            {
                CleanerResultViewModel.Size = 0;
                FlashScannerInspector.StartClean();
                CleanerResult = await FlashScannerService.Clean(scannerResult, FlashScannerInspector, GetIsFakeClean());
                CleanerResultViewModel.Size = CleanerResult.Size;
            }
            finally
            {
                FlashScannerInspector.FinishClean();
                isBusy = false;
            }
        }

        /// <summary>
        /// Asks to close the programs that hold the selected junk. The junk definitions name no
        /// processes, so no bundle is waited for and the alert only reports its state.
        /// </summary>
        protected async Task<TerminationCheckResult> TerminationAlert(ITerminationAlertView terminationAlertView, IUserSettings userSettings)
        {
            var scannerResult = TrashHeaderResultViewModel.GetSelectedScannerResult();
            var terminationAlertResult = await new TerminationAlert(terminationAlertView, new List<IProcessesBundleKeeper>(), userSettings)
                .WaitingForAllProcessesTermination();
            return new TerminationCheckResult(terminationAlertResult.TerminationAlertState, scannerResult);
        }

        protected void AddToIgnoreList(TrashItemViewModel trashItemViewModel)
        {
            if (trashItemViewModel.IgnoreListKey != null)
            {
                FlashScannerService.AddToIgnoreList(trashItemViewModel.IgnoreListKey);
            }
        }

        /// <summary>
        /// A debug mode may clean without deleting.
        /// </summary>
        protected virtual bool GetIsFakeClean()
        {
            return false;
        }

        protected virtual void RaiseIsChecked()
        {
            RaisePropertyChanged(nameof(TrashHeaderResultViewModel));
        }

        protected virtual void FlashScannerServiceOnScanProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        protected virtual void FlashScannerServiceOnCurrentPathChanged(object sender, ScannerProgressEventArgs e)
        {
        }

        protected virtual void FlashScannerServiceOnScanningSizeChanged(object sender, ScanSizeChangedEventArgs e)
        {
        }

        protected virtual void FlashScannerServiceOnCleanProgressChanged(object sender, CleanerProgressChangedEventArgs e)
        {
        }

        private void SetScannerResult(ScannerResult scannerResult)
        {
            TrashHeaderResultViewModel = new TrashHeaderResultViewModel(scannerResult);
            TrashHeaderResultViewModel.IsCheckedChanged += (sender, e) => RaiseIsChecked();
            ScannerResultTreeModel = new ScannerResultTreeModel(TrashHeaderResultViewModel);
        }
    }
}
