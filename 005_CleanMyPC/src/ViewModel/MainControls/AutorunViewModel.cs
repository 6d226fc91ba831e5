/*
 * Drives the startup-programs screen. Initialize builds the buttons, loads the startup manager and
 * reads a registry flag to pick either a tutorial view or the main view, and the main view starts
 * a background scan. The toggle-switch handlers and the right-click menu enable or disable a
 * startup entry through RevertItem. When the app is not activated, they first check an unlock
 * allowance and an entry remembered in the HKLM Run key, and otherwise show a modal activation
 * dialog. DeleteItems removes the selected entries on a thread-pool thread, spaces the deletions
 * out in time and backs up what it removed, and StopDeleteItems ends that loop through the shared
 * isCleanStop flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CleanMyPC.Analytics;
using CleanMyPC.Common;
using CleanMyPC.Converters;
using CleanMyPC.Controls;
using static CleanMyPC.Controls.CleanMyPCListView;
using CleanMyPC.HelpControls;
using CleanMyPC.View.Activation;
using Microsoft.Win32;
using Alvario.Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.RegistryUtilities;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Enums.Modules;
using Alvario.Infrastructure.Interfaces;
using Alvario.Modules.Autorun;
using Alvario.Modules.Autorun.DeletedBackup;
using Alvario.Modules.Autorun.StartupManager;
using Unity;

namespace CleanMyPC.ViewModel.MainControls
{
    internal sealed class AutorunViewModel : ViewModelBase, IAutorunViewModel, IMainViewModel
    {
        /// <summary>
        /// Handed to every UniversalActivationView this class creates.
        /// </summary>
        private readonly IUnityContainer container;
        /// <summary>
        /// Turns Manager.Elements.Count into the left-panel text in UpdateLeftPanel.
        /// </summary>
        private readonly LeftMenuAppCountToStringConverter leftMenuAppCountToStringConverter;
        /// <summary>
        /// DeleteItems sets this to false before it queues its worker, and StopDeleteItems sets it
        /// to true. The worker tests it once before each deletion, so a stop takes effect between
        /// items and never in the middle of one.
        /// </summary>
        private bool isCleanStop;
        /// <summary>
        /// Backing field for IsWithTutorial. Initialize writes the field directly, so loading the
        /// flag neither raises a change notification nor writes back to the registry.
        /// </summary>
        private bool isWithTutorial;
        private FunctionalButtonViewModel mainFunctionalButton;
        /// <summary>
        /// StartScan and RevertItem use this field directly, while the Manager property raises a
        /// notification when it is set.
        /// </summary>
        private Alvario.Modules.Autorun.StartupManager.StartupManager manager;
        private FunctionalButtonViewModel refreshButton;
        private FunctionalButtonViewModel removeButton;

        /// <summary>
        /// Only builds the content objects and the left-menu title, description and icon. The
        /// manager, the buttons and the scan are created later, in Initialize.
        /// </summary>
        public AutorunViewModel(IUnityContainer containe)
        {
            container = containe;
            CommonContent = new CommonContent();
            ProcessContent = new Shell.ProcessContent();
            HelpContent = new Shell.HelpContent();
            AnimationContent = new Shell.AnimationContent();
            GridHelperForShowDetails = new Shell.GridHelperForShowDetails();
            Analytics = new AutorunAnalytics();
            CommonContent.NameItem = App.CurrentApp.Locale.LeftMenuAutorunTitle;
            CommonContent.ItemDescription = App.CurrentApp.Locale.LeftMenuAutorunDescription;
            CommonContent.IconFile = "/CleanMyPC;component/Resources/Images/LeftMenu/AutorunLeftMenu.png";
            leftMenuAppCountToStringConverter = new LeftMenuAppCountToStringConverter();
        }

        public IAnimationContent AnimationContent { get; }

        public ICommonContent CommonContent { get; }

        public IGridHelperForShowDetails GridHelperForShowDetails { get; }

        public IHelpContent HelpContent { get; }
        public AutorunAnalytics Analytics { get; }
        /// <summary>
        /// The setter notifies bindings and then writes the value to the same registry value that
        /// Initialize reads with CheckTutorialBoolValue. The result of that write is not used.
        /// </summary>
        public bool IsWithTutorial
        {
            get { return isWithTutorial; }
            set
            {
                isWithTutorial = value;
                RaisePropertyChanged("IsWithTutorial");
                var result = RegistryHelper.SetDataValue(
                    @"HKEY_LOCAL_MACHINE\SOFTWARE\PC Technician\DriverAutorun\ScansCompletedTime", value);
            }
        }

        public FunctionalButtonViewModel MainFunctionalButton
        {
            get { return mainFunctionalButton; }
            set
            {
                mainFunctionalButton = value;
                RaisePropertyChanged("MainFunctionalButton");
            }
        }

        public Alvario.Modules.Autorun.StartupManager.StartupManager Manager
        {
            get { return manager; }
            set
            {
                manager = value;
                RaisePropertyChanged("Manager");
            }
        }

        public IProcessContent ProcessContent { get; }

        public FunctionalButtonViewModel RefreshButton
        {
            get { return refreshButton; }
            set
            {
                refreshButton = value;
                RaisePropertyChanged("RefreshButton");
            }
        }

        public FunctionalButtonViewModel RemoveButton
        {
            get { return removeButton; }
            set
            {
                removeButton = value;
                RaisePropertyChanged("RemoveButton");
            }
        }

        public IMainView ViewCore { get; set; }

        /// <summary>
        /// When the app is activated, the entry is enabled at once. Otherwise the owning list item
        /// is found, and the entry is enabled without a dialog if the unlock allowance permits it
        /// or if it is the entry remembered in the Run key. Otherwise an activation dialog is
        /// shown, but only when the entry can be changed and is currently disabled.
        /// </summary>
        public void HorizontalToggleSwitch_Checked(object sender, RoutedEventArgs e)
        {
            if (!ActivationApp.IsActivated)
            {
                // Walks up the visual tree from the switch until it reaches a
                // CleanMyPCListViewItem or the root. The loop starts at the parent, so a sender
                // that is itself the list item is only picked up by the fallback below, which is
                // the case for the context-menu path.
                DependencyObject dep = sender as DependencyObject;
                do
                {
                    dep = VisualTreeHelper.GetParent(dep);
                } while (!(dep is CleanMyPCListViewItem) && dep != null);

                CleanMyPCListViewItem result = dep as CleanMyPCListViewItem;
                if (result == null)
                {
                    result = sender as CleanMyPCListViewItem;
                }

                if (result != null)
                {
                    // RevertItem calls AutorunCanChangeUpdateValue(1) after every change, so this
                    // allowance is updated as entries are toggled.
                    if (UnlockWindowsHelper.Current.CanChangeAutorun())
                    {
                        ToggleSwitchTrue(sender);
                        return;
                    }

                    StartupGroupedElement startAppType1 = result.DataItem as StartupGroupedElement;
                    if (startAppType1 != null)
                    {
                        // RevertItem writes the Value of each entry it changes into the Run key,
                        // so the entry changed most recently can be switched again without
                        // activation.
                        if (startAppType1.Value == GetAutorunAppName())
                        {
                            ToggleSwitchTrue(sender);
                            return;
                        }
                    }

                    if (startAppType1 != null)
                    {
                        if (startAppType1.ChangingEnabled)
                        {
                            // The dialog appears only for a real disabled-to-enabled change, and
                            // nothing happens for an entry that is already enabled.
                            if (!startAppType1.IsEnabled)
                            {
                                try
                                {
                                    // Stays true while the modal dialog is open. The finally block
                                    // resets it even if creating or showing the dialog throws,
                                    // because every exception is caught and ignored.
                                    ProcessContent.IsShowTrialAction = true;

                                    UniversalActivationView universalActivationView = new UniversalActivationView(container);

                                    if (universalActivationView.DataContext is IUniversalActivationViewModel dataContext)
                                    {
                                        dataContext.SetNewWindows(ScreensAnalytics.StartupAppItem, "StartupApp", UniversalActivationStep.None, UniversalActivationType.WithOneStepFree, UniversalActivationTime.None, 0, 0, GetAutorunAppName());
                                        universalActivationView.Owner = MainWindowHelper.Current.MainShellView;
                                        dataContext.IsDisableEnable = true;
                                        // ShowDialog blocks until the window closes, so
                                        // IsActivated is read after the user has finished with the
                                        // dialog.
                                        universalActivationView.ShowDialog();
                                        if (ActivationApp.IsActivated)
                                        {
                                            ToggleSwitchTrue(sender);
                                        }
                                        else
                                        {
                                            // Makes the bound switch read IsEnabled again so that
                                            // it returns to the entry's unchanged state.
                                            startAppType1.SignalIsEnabledChanged();
                                        }
                                    }
                                }
                                catch (Exception exception)
                                {
                                }
                                finally
                                {
                                    ProcessContent.IsShowTrialAction = false;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                ToggleSwitchTrue(sender);
            }
        }

        /// <summary>
        /// Works like HorizontalToggleSwitch_Checked but disables the entry. The activation dialog
        /// is shown only when the entry is currently enabled, and IsDisableEnable is set to false
        /// here instead of true.
        /// </summary>
        public void HorizontalToggleSwitch_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!ActivationApp.IsActivated)
            {
                DependencyObject dep = sender as DependencyObject;
                do
                {
                    dep = VisualTreeHelper.GetParent(dep);
                } while (!(dep is CleanMyPCListViewItem) && dep != null);

                CleanMyPCListViewItem result = dep as CleanMyPCListViewItem;
                if (result == null)
                {
                    result = sender as CleanMyPCListViewItem;
                }

                if (result != null)
                {

                    if (UnlockWindowsHelper.Current.CanChangeAutorun())
                    {
                        ToggleSwitchFalse(sender);
                        return;
                    }

                    StartupGroupedElement startAppType1 = result.DataItem as StartupGroupedElement;
                    if (startAppType1 != null)
                    {
                        if (startAppType1.Value == GetAutorunAppName())
                        {
                            ToggleSwitchFalse(sender);
                            return;
                        }
                    }

                    if (startAppType1 != null)
                    {
                        if (startAppType1.ChangingEnabled)
                        {
                            if (startAppType1.IsEnabled)
                            {
                                try
                                {
                                    ProcessContent.IsShowTrialAction = true;

                                    UniversalActivationView universalActivationView =
                                        new UniversalActivationView(container);

                                    if (universalActivationView.DataContext is IUniversalActivationViewModel dataContext)
                                    {
                                        dataContext.SetNewWindows(ScreensAnalytics.StartupAppItem, "StartupApp", UniversalActivationStep.None, UniversalActivationType.WithOneStepFree, UniversalActivationTime.None, 0, 0, GetAutorunAppName());
                                        dataContext.IsDisableEnable = false;
                                        universalActivationView.Owner = MainWindowHelper.Current.MainShellView;
                                        universalActivationView.ShowDialog();
                                        if (ActivationApp.IsActivated)
                                        {
                                            ToggleSwitchFalse(sender);
                                        }
                                        else
                                        {
                                            startAppType1.SignalIsEnabledChanged();
                                        }
                                    }
                                }
                                catch (Exception exception)
                                {
                                }
                                finally
                                {
                                    ProcessContent.IsShowTrialAction = false;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                ToggleSwitchFalse(sender);
            }
        }

        /// <summary>
        /// ProcessContent.IsInitialize makes the work below run once. Later calls, such as the one
        /// SelectedMenuItem makes on every selection, do nothing.
        /// </summary>
        public void Initialize()
        {
            if (!ProcessContent.IsInitialize)
            {
                ProcessContent.IsInitialize = true;

                MainFunctionalButton = new FunctionalButtonViewModel();
                // In the tutorial view this button shows the "start using" label, and clicking it
                // leaves the tutorial through StartUsingAction.
                MainFunctionalButton.CleanAction = StartUsingAction;

                Manager = Alvario.Modules.Autorun.StartupManager.StartupManager.GetExecutableVersion();
                // Keeps the left-panel count in step with the manager whenever its count changes.
                Manager.CountChanged += ManagerCountChanged;

                HelpContent.HelpView = new AutorunHelp();
                // The count text is rebuilt when the language changes, because the converter
                // output is locale text.
                LanguageManager.Current.ChangeLanguageEvent += CurrentChangeLanguageEvent;

                RefreshButton = new FunctionalButtonViewModel();
                RefreshButton.SetDefaultRefresh();
                RefreshButton.FunctionalButton = FunctionalButtonEnum.Refresh;
                RefreshButton.RefreshAction = RefreshAction;

                RemoveButton = new FunctionalButtonViewModel();
                RemoveButton.SetDefaultClean(App.CurrentApp.Locale.BtnDelete);
                RemoveButton.CleanAction = DeleteItems;
                RemoveButton.StopAction = StopDeleteItems;
                
                // Assigns the field rather than the property, so reading the flag does not
                // immediately write it back to the registry.
                isWithTutorial = RegistryHelper.CheckTutorialBoolValue(
                    @"HKEY_LOCAL_MACHINE\SOFTWARE\PC Technician\DriverAutorun\ScansCompletedTime");

                // The tutorial path waits for the user to press the main button. The main path
                // starts a scan at once.
                if (IsWithTutorial)
                {
                    RunFromTutorialView();
                }
                else
                {
                    RunFromMainView();
                }
            }
        }

        /// <summary>
        /// Analytics record every selection, while Initialize only does work on the first one.
        /// </summary>
        public void SelectedMenuItem(SelectedType selectedType)
        {
            Analytics.SelectedMenuItem(selectedType);
            Initialize();
        }

        /// <summary>
        /// Builds a context menu with a single item that reuses the toggle handlers. It passes the
        /// list item itself as the sender, and the handlers' fallback to "sender as
        /// CleanMyPCListViewItem" resolves it.
        /// </summary>
        public void View_OnMouseRightUpInvoked(object sender, ItemMouseUpEventArgs e)
        {
            ContextMenu contextMenu = new ContextMenu();
            
            MenuItem Item = new MenuItem();
            // The label and the action are fixed when the menu is built, from the entry's
            // IsEnabled state at the time of the right-click.
            Item.Header = (e.Item.DataItem as StartupGroupedElement).IsEnabled ? App.CurrentApp.Locale.Disable : App.CurrentApp.Locale.Enable;
            if ((e.Item.DataItem as StartupGroupedElement).IsEnabled)
            {
                Item.Click += (a, b) =>
                {
                    HorizontalToggleSwitch_Unchecked(e.Item, new RoutedEventArgs());
                };
            }
            else
            {
                Item.Click += (a, b) =>
                {
                    HorizontalToggleSwitch_Checked(e.Item, new RoutedEventArgs());
                };
            }
                       

            int i=  contextMenu.Items.Add(Item);


            // A new menu replaces the item's context menu on every right-click.
            e.Item.ContextMenu = contextMenu;
            e.Item.ContextMenu.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Switches the UI to its busy and stop state, then deletes on a worker thread. With the
        /// unlock allowance it deletes at once. A non-activated user without the allowance first
        /// sees the activation dialog, and the operation ends if activation still fails. An
        /// activated user goes straight to the worker.
        /// </summary>
        protected void DeleteItems(object parameter)
        {
            ProcessContent.IsInProgress = true;
            CommonContent.IsIndeterminate = true;
            RefreshButton.SetEnabled(false);
            RemoveButton.SetDefaultStop();
            // Reset before any worker starts, so a stop from an earlier run cannot end this one at
            // once.
            isCleanStop = false;

            if (UnlockWindowsHelper.Current.CanCleanAutorun())
            {
                ThreadPool.QueueUserWorkItem(s =>
                {
                    // ToArray takes a snapshot, so deleting from Manager.Elements inside the loop
                    // does not change the sequence being enumerated.
                    IEnumerable<StartupGroupedElement> itemsToDelete = Manager.Elements.Where(item => item.IsSelectedForDelete).ToArray();

                    // 1500 ms is spread over the whole batch. For example, 3 items give a 500 ms
                    // pause after each one.
                    int timeSleep = GetTimeSleepCleanItem(1500, itemsToDelete.Count());
                    List<StartupGroupedElement> cleanItems = new List<StartupGroupedElement>();
                    foreach (StartupGroupedElement item in itemsToDelete)
                    {
                        if (isCleanStop)
                        {
                            break;
                        }

                        // The item is recorded before it is deleted, so the backup lists every
                        // item the loop reached before a stop.
                        cleanItems.Add(item);
                        Manager.DeleteElement(item);
                        AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Autorun, CategoryAnalytics.ClickButton,
                            ActionAnalytics.ItemDeleted, item.Value);
                        UpdateLeftPanel();
                        Thread.Sleep(timeSleep);
                    }
                    // The backup is written even after an early stop, and even when the list is
                    // empty.
                    DeletedStartupElementsBackupFile backupFile = new DeletedStartupElementsBackupFile();
                    backupFile.BackupDeletedItems(cleanItems);
                    // The "deleted all" event is sent only when the loop ran to the end without a
                    // stop.
                    if (!isCleanStop)
                    {
                        AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Autorun,
                            CategoryAnalytics.ClickButton, ActionAnalytics.ItemDeletedAllAsync, itemsToDelete.Count().ToString());
                    }
                    // Called once per run, whatever the number of items deleted.
                    UnlockWindowsHelper.Current.AutorunCanCleanUpdateValue(1);
                    ChangeStateToCleanFinish();
                });
                return;
            }

            // Reached when the allowance does not permit cleaning. Activated users skip the dialog
            // and fall through to the worker below.
            if (!ActivationApp.IsActivated)
            {
                try
                {
                    ProcessContent.IsShowTrialAction = true;

                    UniversalActivationView universalActivationView = new UniversalActivationView(container);

                    if (universalActivationView.DataContext is IUniversalActivationViewModel dataContext)
                    {
                        dataContext.SetNewWindows(ScreensAnalytics.StartupAppItem, "StartupApp",
                            UniversalActivationStep.None, UniversalActivationType.WithOneStepFree, UniversalActivationTime.None, 0, 0, "");
                        universalActivationView.Owner = MainWindowHelper.Current.MainShellView;

                        dataContext.IsDisableEnable = true;
                        universalActivationView.ShowDialog();

                    }
                }
                catch (Exception exception)
                {
                }
                finally
                {
                    ProcessContent.IsShowTrialAction = false;
                }

                // Checked again after the dialog closes. If activation is still missing, the busy
                // UI is reset and nothing is deleted.
                if (!ActivationApp.IsActivated)
                {
                    ChangeStateToCleanFinish();
                    return;
                }
                    
            }

            // Same worker as in the allowance path above, used after activation succeeds or when
            // the app was already activated.
            ThreadPool.QueueUserWorkItem(s =>
            {
                IEnumerable<StartupGroupedElement> itemsToDelete = Manager.Elements.Where(item => item.IsSelectedForDelete).ToArray();

                int timeSleep = GetTimeSleepCleanItem(1500, itemsToDelete.Count());
                List<StartupGroupedElement> cleanItems = new List<StartupGroupedElement>();
                foreach (StartupGroupedElement item in itemsToDelete)
                {
                    if (isCleanStop)
                    {
                        break;
                    }

                    cleanItems.Add(item);
                    Manager.DeleteElement(item);
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Autorun, CategoryAnalytics.ClickButton,
                        ActionAnalytics.ItemDeleted, item.Value);
                    UpdateLeftPanel();
                    Thread.Sleep(timeSleep);
                }
                DeletedStartupElementsBackupFile backupFile = new DeletedStartupElementsBackupFile();
                backupFile.BackupDeletedItems(cleanItems);
                if (!isCleanStop)
                {
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Autorun,
                        CategoryAnalytics.ClickButton, ActionAnalytics.ItemDeletedAllAsync, itemsToDelete.Count().ToString());
                }
                UnlockWindowsHelper.Current.AutorunCanCleanUpdateValue(1);
                ChangeStateToCleanFinish();
            });
        }

        /// <summary>
        /// Hides the remove button and loads the entries on a worker thread, then updates the count
        /// and restores the UI. After a further 5 s on the same worker, it sends the element count
        /// to analytics and ignores any failure.
        /// </summary>
        protected void StartScan()
        {
            ProcessContent.IsInProgress = true;
            CommonContent.IsIndeterminate = true;
            RemoveButton.Hidden();
            ThreadPool.QueueUserWorkItem(s =>
            {
                // Uses the manager field, so Initialize must have assigned it first. Every caller
                // shown here (RunFromMainView, RefreshAction, StartUsingAction) is reached only
                // after Initialize.
                manager.Load();
                UpdateLeftPanel();
                CommonContent.ProgressValue = 100;
                RemoveButton.Visible();
                CommonContent.IsIndeterminate = false;
                ProcessContent.IsInProgress = false;

                try
                {
                    // This pause happens on the worker after the UI has already been restored, so
                    // it does not hold up the screen.
                    Thread.Sleep(5000);

                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Autorun, CategoryAnalytics.ClickButton,
                        ActionAnalytics.AutorunAppCount, "AutorunAppCount", Manager.Elements.Count);
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// The worker finishes its current item and pause, stops at the next check, writes the
        /// backup and then calls ChangeStateToCleanFinish.
        /// </summary>
        protected void StopDeleteItems(object parameter)
        {
            isCleanStop = true;
            RemoveButton.SetDefaultClean(App.CurrentApp.Locale.BtnDelete);
        }

        /// <summary>
        /// The end state shared by a completed delete, a stopped delete and a failed activation. It
        /// re-enables refresh and sets the remove button back to its delete label.
        /// </summary>
        private void ChangeStateToCleanFinish()
        {
            CommonContent.ProgressValue = 100;
            CommonContent.IsIndeterminate = false;
            ProcessContent.IsInProgress = false;
            RefreshButton.SetEnabled(true);
            RemoveButton.SetDefaultClean(App.CurrentApp.Locale.BtnDelete);
        }

        private void CurrentChangeLanguageEvent(object sender, EventArgs e)
        {
            UpdateLeftPanel();
        }

        /// <summary>
        /// Reads the HKLM Run key without write access. It returns an empty string when the key or
        /// the fixed value name is missing, and the finally block closes the key.
        /// </summary>
        private string GetAutorunAppName()
        {
            string result = string.Empty;
            RegistryKey key = null;
            try
            {
                key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
                if (key != null)
                {
                    string[] valueNames = key.GetValueNames();
                    // Checks that the name exists before GetValue, so ToString is called only on a
                    // value that is present.
                    List<string> names = new List<string>(valueNames);
                    if (names.Contains("Power & Performance"))
                    {
                        result = key.GetValue("Power & Performance").ToString();
                    }
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Integer division: 1500 over 4 items gives 375 ms, and over 2000 items gives 0. A count
        /// of 0 gives 100, but the deletion loop then has nothing to pause for.
        /// </summary>
        private int GetTimeSleepCleanItem(int timeSleep, int count)
        {
            if (count > 0)
            {
                timeSleep /= count;
            }
            else
            {
                timeSleep = 100;
            }

            return timeSleep;
        }

        private void ManagerCountChanged(object sender, EventArgs e)
        {
            UpdateLeftPanel();
        }

        private void RefreshAction(object o)
        {
            StartScan();
        }

        /// <summary>
        /// Applies isEnabled to the entry through the manager. An ArgumentException is handled as
        /// "application not found": a message is shown and the entry is removed from the list. Any
        /// other exception is ignored. The allowance update and the Run-key write after the try run
        /// whatever the outcome.
        /// </summary>
        private void RevertItem(CleanMyPCListViewItem obj, bool isEnabled)
        {
            StartupGroupedElement startAppType1 = obj.DataItem as StartupGroupedElement;
            if (startAppType1 != null)
            {
                if (startAppType1.ChangingEnabled)
                {
                    try
                    {
                        manager.ToggleElementEnable(startAppType1, isEnabled);
                    }
                    catch (ArgumentException exception)
                    {
                        CleanMyPC.Common.MessageManager.ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes.AppNotDetected, Application.Current.MainWindow);
                        manager.Elements.RemoveElement(startAppType1);
                    }
                    catch (Exception exception)
                    {
                    }
                }
            }
            UnlockWindowsHelper.Current.AutorunCanChangeUpdateValue(1);
            if (startAppType1 != null)
            {
                // Stores this entry's Value in the Run key, and the toggle handlers compare
                // against that value to let the same entry be switched again.
                string result = SetAutorunAppName(startAppType1.Value);
            }
        }

        private void RunFromMainView()
        {
            SetStartMainView();
            StartScan();
        }

        private void RunFromTutorialView()
        {
            SetTutorialView();
        }

        /// <summary>
        /// Opens the Run key for writing and creates or overwrites the fixed value name with the
        /// given string. The returned string is never assigned, so it is always empty.
        /// </summary>
        private string SetAutorunAppName(string name)
        {
            string result = string.Empty;
            RegistryKey key = null;
            try
            {
                key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                if (key != null)
                {
                    key.SetValue("Power & Performance", name);
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }

            return result;
        }

        private void SetCompletedView()
        {
            AnimationContent.RunCompletedViewAnimation = true;
            CommonContent.ModuleViewNavigate = ModuleView.Completed;
        }

        private void SetMainView()
        {
            AnimationContent.RunMainViewAnimation = true;
            CommonContent.ModuleViewNavigate = ModuleView.Main;
        }

        /// <summary>
        /// Differs from SetMainView only in which entry animation flag it raises.
        /// </summary>
        private void SetStartMainView()
        {
            AnimationContent.RunStartMainViewAnimation = true;
            CommonContent.ModuleViewNavigate = ModuleView.Main;
        }

        /// <summary>
        /// Gives the main button its "start using" label before switching to the tutorial view.
        /// That button's action is StartUsingAction.
        /// </summary>
        private void SetTutorialView()
        {
            MainFunctionalButton.SetDefaultClean(App.CurrentApp.Locale.ButtonStartUsing);
            AnimationContent.RunTutorialViewAnimation = true;
            CommonContent.ModuleViewNavigate = ModuleView.Tutorial;
        }

        /// <summary>
        /// Going through the IsWithTutorial property stores false in the registry, so the next
        /// Initialize goes straight to the main view and its scan.
        /// </summary>
        private void StartUsingAction(object obj)
        {
            IsWithTutorial = false;
            SetMainView();
            StartScan();
        }

        /// <summary>
        /// Same upward walk as the handlers, ending at the first CleanMyPCListViewItem or at null,
        /// with the sender itself as the fallback. It then disables the entry through RevertItem.
        /// </summary>
        private void ToggleSwitchFalse(object sender)
        {
            DependencyObject dep = sender as DependencyObject;
            do
            {
                dep = VisualTreeHelper.GetParent(dep);
                if (dep is CleanMyPCListViewItem)
                {
                    break;
                }
            } while (dep != null);

            CleanMyPCListViewItem result = dep as CleanMyPCListViewItem;
            if (result == null)
            {
                result = sender as CleanMyPCListViewItem;
            }

            if (result != null)
            {
                RevertItem(result, false);
            }
        }

        /// <summary>
        /// Mirror of ToggleSwitchFalse that enables the entry.
        /// </summary>
        private void ToggleSwitchTrue(object sender)
        {
            DependencyObject dep = sender as DependencyObject;
            do
            {
                dep = VisualTreeHelper.GetParent(dep);
                if (dep is CleanMyPCListViewItem)
                {
                    break;
                }
            } while (dep != null);

            CleanMyPCListViewItem result = dep as CleanMyPCListViewItem;
            if (result == null)
            {
                result = sender as CleanMyPCListViewItem;
            }

            if (result != null)
            {
                RevertItem(result, true);
            }
        }

        /// <summary>
        /// Callable from worker threads, because it posts the update to the UI dispatcher with
        /// BeginInvoke instead of setting the text directly. Nothing is posted once
        /// Application.Current is null, and exceptions inside the update are ignored.
        /// </summary>
        private void UpdateLeftPanel()
        {
            if (System.Windows.Application.Current != null)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Send, new Action(() =>
                {
                    try
                    {
                        // The entry count goes through the converter as its value, with 0 as the
                        // converter parameter.
                        CommonContent.InfoTextItem = (string)leftMenuAppCountToStringConverter.Convert(Manager.Elements.Count, null, 0, null);
                    }
                    catch
                    {
                    }
                }));
            }
        }
    }
}
