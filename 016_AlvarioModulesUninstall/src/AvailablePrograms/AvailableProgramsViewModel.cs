using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Collections;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.Explorer;
using Alvario.Modules.Uninstall.InstalledProgram;

namespace Alvario.Modules.Uninstall.AvailablePrograms
{
    /// <summary>
    /// Scans in two steps: the registry is read in the background (ScanCompleted with
    /// ShowAllItems false), then each program gets its icon and joins View with a progress report
    /// (ScanCompleted with ShowAllItems true). View changes on the context of the thread that called
    /// Refresh, or on the one the view model was built on when that thread has none.
    /// </summary>
    public class AvailableProgramsViewModel : ViewModelBase, IAvailableProgramsViewModel
    {
        private CancellationTokenSource scanCancellation = new CancellationTokenSource();
        private readonly SynchronizationContext builtContext = SynchronizationContext.Current;
        private SynchronizationContext context;

        public event EventHandler<ProgressEventArgs> ScanProgress;

        public event EventHandler<ScanCompletedEventArgs> ScanCompleted;

        public event EventHandler<ScanCompletedEventArgs> UninstallCompleted;

        public bool IsBackgraundScanCompleted { get; private set; }

        public List<IInstalledProgramViewModel> Temp { get; private set; } = new List<IInstalledProgramViewModel>();

        public long TotalFoundTemp => Temp.Count;

        public SortableObservableCollection<InstalledProgramViewModel> View { get; } = new SortableObservableCollection<InstalledProgramViewModel>();

        /// <summary>
        /// Stops a running scan and starts a new one.
        /// </summary>
        public void Refresh()
        {
            Stop();
            var cancellation = scanCancellation = new CancellationTokenSource();
            context = SynchronizationContext.Current ?? builtContext;
            IsBackgraundScanCompleted = false;
            Task.Run(() => Scan(cancellation.Token), cancellation.Token);
        }

        public void RemoveUninstallObjectRange(int sesionId, List<IInstalledProgramModel> installedProgramModels)
        {
            Temp.RemoveAll(item => installedProgramModels.Contains(item.InstalledProgramModel));
            foreach (var item in View.Where(item => installedProgramModels.Contains(item.InstalledProgramModel)).ToList())
            {
                View.Remove(item);
            }

            UninstallCompleted?.Invoke(this, new ScanCompletedEventArgs(Temp.Count, true));
        }

        /// <summary>
        /// Selects the program's row alone and returns it; null when the last scan did not find it.
        /// </summary>
        public InstalledProgramViewModel SelectedInstalledProgram(IInstalledProgramModel installedProgramModel)
        {
            InstalledProgramViewModel selected = null;
            foreach (var item in Temp.OfType<InstalledProgramViewModel>())
            {
                item.IsSelectedItem = item.InstalledProgramModel.Equals(installedProgramModel);
                selected = item.IsSelectedItem ? item : selected;
            }

            return selected;
        }

        public void Stop()
        {
            scanCancellation.Cancel();
        }

        private void Scan(CancellationToken token)
        {
            var temp = LightProgramsExplorer.ReadInstalledPrograms(token)
                .Select(program => (IInstalledProgramViewModel)new InstalledProgramViewModel(program)).ToList();
            Temp = temp;
            OnUi(token, View.Clear);
            IsBackgraundScanCompleted = true;
            ScanCompleted?.Invoke(this, new ScanCompletedEventArgs(temp.Count, false));

            for (int i = 0; i < temp.Count; i++)
            {
                token.ThrowIfCancellationRequested();
                var item = (InstalledProgramViewModel)temp[i];
                item.Initialize();
                OnUi(token, () => View.Add(item));
                ScanProgress?.Invoke(this, new ProgressEventArgs((i + 1) * 100.0 / temp.Count));
            }

            OnUi(token, () => ScanCompleted?.Invoke(this, new ScanCompletedEventArgs(temp.Count, true)));
        }

        /// <summary>
        /// Runs the action on the context Refresh chose (at once when there was none), unless
        /// that scan was stopped meanwhile.
        /// </summary>
        private void OnUi(CancellationToken token, Action action)
        {
            SendOrPostCallback run = state =>
            {
                if (!token.IsCancellationRequested)
                {
                    action();
                }
            };

            if (context == null)
            {
                run(null);
            }
            else
            {
                context.Post(run, null);
            }
        }
    }
}
