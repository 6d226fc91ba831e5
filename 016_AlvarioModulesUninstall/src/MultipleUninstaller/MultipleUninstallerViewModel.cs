using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Uninstall;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.ApplicationLeftovers;
using Alvario.Modules.Uninstall.ApplicationUninstaller;
using Alvario.Modules.Uninstall.Explorer;
using Alvario.Modules.Uninstall.InstalledApplication;
using Alvario.Modules.Uninstall.ProgramLeftovers;
using Microsoft.Win32;
using Unity;

namespace Alvario.Modules.Uninstall.MultipleUninstaller
{
    /// <summary>
    /// Removes the programs selected in the list, in three steps the user starts one after the
    /// other: run their uninstallers, search their leftovers, clean the checked leftovers. Each
    /// step works in the background and finishes on the thread that started it.
    /// </summary>
    public class MultipleUninstallerViewModel : ViewModelBase, IMultipleUninstallerViewModel
    {
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
        private readonly IUnityContainer container;
        private readonly ProgramUninstaller uninstaller = new ProgramUninstaller();
        private readonly object view;
        private ILeftoverItemHierarchicalModel currentWorkingItem;
        private double progressValue;
        private ProgramUninstallerState state;
        private string uninstallWaitingText;

        /// <summary>
        /// The view is the window showing this view model; Cancel closes it.
        /// </summary>
        public MultipleUninstallerViewModel(IUnityContainer container, List<IInstalledProgramViewModel> installedApplications, object view)
        {
            this.container = container;
            this.view = view;
            InstalledApplications = installedApplications;
            SelectedForMultipleUninstall = installedApplications.Where(application => application.IsSelectedItem).ToList();
            SetStates(ProgramUninstallerState.WaitToUninstall);
            ProgramLeftovers = new ObservableCollection<ILeftoverItemHierarchicalModel>();

            UninstallCommand = new CommandModel(parameter => Uninstall());
            SearchLeftoversCommand = new CommandModel(parameter => SearchLeftovers());
            CleanLeftoversCommand = new CommandModel(parameter => CleanLeftovers());
            CancelCommand = new CommandModel(parameter => Cancel());
            GoToSourceCommand = new CommandModel(GoToSource);
            uninstaller.WaitingForProcess += (sender, e) => UninstallWaitingText = e.WaitedProcessName;
        }

        /// <summary>
        /// Tells which uninstalled programs are gone and which are still installed.
        /// </summary>
        public event EventHandler<InstalledApplicationChangedEventArgs> OnApplicationChanged;

        public ICommand CancelCommand { get; set; }

        public ICommand CleanLeftoversCommand { get; set; }

        public ILeftoverItemHierarchicalModel CurrentWorkingItem
        {
            get => currentWorkingItem;
            set
            {
                currentWorkingItem = value;
                RaisePropertyChanged(nameof(CurrentWorkingItem));
            }
        }

        public ICommand GoToSourceCommand { get; set; }

        public List<IInstalledProgramViewModel> InstalledApplications { get; }

        /// <summary>
        /// Set when a step failed unexpectedly; the caller then offers a bug report.
        /// </summary>
        public bool IsError { get; private set; }

        /// <summary>
        /// Asked before uninstalling (false) and on closing (true); true shows ShowTrialWindow,
        /// and before uninstalling nothing is uninstalled then.
        /// </summary>
        public Func<MultipleUninstallerViewModel, bool, bool> IsNeedToShowTrialWindow { get; set; }

        public ObservableCollection<ILeftoverItemHierarchicalModel> ProgramLeftovers { get; set; }

        public double ProgressValue
        {
            get => progressValue;
            set
            {
                progressValue = value;
                RaisePropertyChanged(nameof(ProgressValue));
            }
        }

        public ICommand SearchLeftoversCommand { get; set; }

        public List<IInstalledProgramViewModel> SelectedForMultipleUninstall { get; }

        public Action<MultipleUninstallerViewModel> ShowTrialWindow { get; set; }

        public ProgramUninstallerState State
        {
            get => state;
            private set
            {
                state = value;
                RaisePropertyChanged(nameof(State));
            }
        }

        public ICommand UninstallCommand { get; set; }

        public string UninstallingEventLabel { get; set; }

        public string UninstallWaitingText
        {
            get => uninstallWaitingText;
            set
            {
                uninstallWaitingText = value;
                RaisePropertyChanged(nameof(UninstallWaitingText));
            }
        }

        /// <summary>
        /// Counts a finished uninstall for the trial.
        /// </summary>
        public Action<MultipleUninstallerViewModel> UpdateTrialData { get; set; }

        private static IEnumerable<ILeftoverItemHierarchicalModel> Leaves(ILeftoverItemHierarchicalModel item)
        {
            return item.Children.Count == 0 ? new[] { item } : item.Children.SelectMany(Leaves);
        }

        private void Uninstall()
        {
            if (State != ProgramUninstallerState.WaitToUninstall)
            {
                return;
            }

            if (IsNeedToShowTrialWindow == null || IsNeedToShowTrialWindow(this, false))
            {
                ShowTrialWindow?.Invoke(this);
                return;
            }

            Run(ProgramUninstallerState.Uninstalling, token =>
            {
                var changes = new Dictionary<IInstalledProgramViewModel, InstalledApplicationEventType>();
                foreach (var application in SelectedForMultipleUninstall)
                {
                    token.ThrowIfCancellationRequested();
                    application.State = ProgramUninstallerState.Uninstalling;
                    uninstaller.Uninstall(application.InstalledProgramModel, token);
                    application.IsRemoved = !RegistryKeyPath.Exists(application.InstalledProgramModel.RegistryPath);
                    application.State = ProgramUninstallerState.WaitToSearch;
                    changes[application] = application.IsRemoved ? InstalledApplicationEventType.Deleted : InstalledApplicationEventType.Added;
                    ProgressValue = changes.Count * 100.0 / SelectedForMultipleUninstall.Count;
                }

                return changes;
            }, changes =>
            {
                OnApplicationChanged?.Invoke(this, new InstalledApplicationChangedEventArgs(changes));
                UpdateTrialData?.Invoke(this);
                return ProgramUninstallerState.WaitToSearch;
            });
        }

        private void SearchLeftovers()
        {
            if (State != ProgramUninstallerState.WaitToSearch)
            {
                return;
            }

            // An uninstaller that went on after its first process ended may have finished meanwhile.
            ReportRemoved();
            Run(ProgramUninstallerState.Searching, token =>
            {
                SetStates(ProgramUninstallerState.Searching);
                var applications = SelectedForMultipleUninstall.Where(application => application.CanSearchLeftovers).ToList();
                var result = new LeftoversCollector().Collect(LeftoversCollector.CreateRule(applications.Select(application => application.InstalledProgramModel)), token);
                return applications
                    .Select(application => new { application, leftovers = result.Leftovers.Where(item => item.LeftoverHolder.Equals(application.InstalledProgramModel)).ToList() })
                    .Where(found => found.leftovers.Count > 0)
                    .Select(found => (ILeftoverItemHierarchicalModel)new ApplicationRootLeftoverHierarchicalModel(found.application, found.leftovers))
                    .ToList();
            }, roots =>
            {
                ProgramLeftovers.Clear();
                roots.ForEach(ProgramLeftovers.Add);
                var next = roots.Count > 0 ? ProgramUninstallerState.WaitToClean : ProgramUninstallerState.Completed;
                SetStates(next);
                return next;
            });
        }

        private void CleanLeftovers()
        {
            if (State != ProgramUninstallerState.WaitToClean)
            {
                return;
            }

            var leftovers = ProgramLeftovers.SelectMany(Leaves).Where(item => item.IsChecked == true && item.Id != null).ToList();
            Run(ProgramUninstallerState.Cleaning, token =>
            {
                SetStates(ProgramUninstallerState.Cleaning);

                // The item being deleted is shown as the current one.
                return new LeftoversDisintegrator().Remove(leftovers.Select((item, index) =>
                {
                    CurrentWorkingItem = item;
                    ProgressValue = index * 100.0 / leftovers.Count;
                    return item;
                }), token);
            }, result =>
            {
                foreach (var item in result.ProgramLeftovers)
                {
                    item.RemoveLeftover(removed => ProgramLeftovers.Remove(removed));
                }

                foreach (var root in ProgramLeftovers)
                {
                    root.Initialize();
                }

                // A program whose Uninstall key was a leftover is gone now.
                ReportRemoved();
                if (result.TaskResult == TaskResult.Failed && container.IsRegistered<IFailedToDeleteFilesView>())
                {
                    var failedView = container.Resolve<IFailedToDeleteFilesView>();
                    failedView.DataContext = this;
                    failedView.ShowDialog();
                }

                SetStates(ProgramUninstallerState.Completed);
                return ProgramUninstallerState.Completed;
            });
        }

        private void Cancel()
        {
            cancellation.Cancel();
            if (IsNeedToShowTrialWindow == null || IsNeedToShowTrialWindow(this, true))
            {
                ShowTrialWindow?.Invoke(this);
            }

            (view as Window)?.Close();
        }

        /// <summary>
        /// Shows a leftover where it is: a folder or file in Explorer, a key in the registry editor.
        /// </summary>
        private void GoToSource(object parameter)
        {
            var path = (parameter as ILeftoverItemHierarchicalModel)?.Id?.Path;
            try
            {
                if (RegistryKeyPath.IsRegistryPath(path))
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Applets\Regedit", "LastKey", path);
                    Process.Start("regedit.exe", "/m");
                }
                else if (path != null)
                {
                    Process.Start("explorer.exe", "/select,\"" + path + "\"");
                }
            }
            catch
            {
                // Nothing to show.
            }
        }

        /// <summary>
        /// Marks the programs whose Uninstall key is gone since the last look as removed and
        /// reports them.
        /// </summary>
        private void ReportRemoved()
        {
            var removed = SelectedForMultipleUninstall.Where(application => !application.IsRemoved && !RegistryKeyPath.Exists(application.InstalledProgramModel.RegistryPath)).ToList();
            removed.ForEach(application => application.IsRemoved = true);
            if (removed.Count > 0)
            {
                OnApplicationChanged?.Invoke(this, new InstalledApplicationChangedEventArgs(removed.ToDictionary(application => application, application => InstalledApplicationEventType.Deleted)));
            }
        }

        private void SetStates(ProgramUninstallerState applicationsState)
        {
            SelectedForMultipleUninstall.ForEach(application => application.State = applicationsState);
        }

        /// <summary>
        /// Runs the work in the background, then completed on the starting thread's context; that
        /// gives the next state. A failed or cancelled step ends as Completed.
        /// </summary>
        private void Run<T>(ProgramUninstallerState running, Func<CancellationToken, T> work, Func<T, ProgramUninstallerState> completed)
        {
            State = running;
            var token = cancellation.Token;
            var scheduler = SynchronizationContext.Current == null ? TaskScheduler.Default : TaskScheduler.FromCurrentSynchronizationContext();
            Task.Run(() => work(token), token).ContinueWith(task =>
            {
                IsError |= task.IsFaulted;
                State = task.Status == TaskStatus.RanToCompletion ? completed(task.Result) : ProgramUninstallerState.Completed;
            }, scheduler);
        }
    }
}
