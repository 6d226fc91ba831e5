/*
 * Backs the preferences window: it prepares editable copies of the settings, lists the interface
 * languages whose files are present, and shows reminder settings minus the ones users may not
 * configure. Choosing a language applies it at once. The OK command saves the user settings,
 * signals the Windows service, writes any changed reminder flags and closes the window. Closing
 * without OK puts the language that was active at opening back. A file watcher reloads the
 * reminder list when the reminder settings file is written from outside while the window is open.
 */
namespace CleanMyPC.ViewModel.HelpControls
{
    using DevMateKit.DMUpdates.API;
    using global::CleanMyPC.Common;
    using global::CleanMyPC.Updates;
    using global::CleanMyPC.ViewModel.HelpControls.Utils;
    using global::CleanMyPC.View.HelpControls;
    using global::Common;
    using Microsoft.Win32;
    using ReminderSystem.Reminders;
    using Alvario.Common;
    using Alvario.Common.GoogleAnalytics;
    using Alvario.Common.RegistryUtilities;
    using Alvario.Infrastructure;
    using Alvario.Infrastructure.Base;
    using Alvario.Infrastructure.Interfaces;
    using Alvario.Modules.MyComputer.Core.IgnoreList;
    using Alvario.Modules.MyComputer.ViewModel.IgnoreList;
    using Alvario.Modules.Language.Managers;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.ServiceProcess;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Res = Properties.Resources;

    internal sealed class PreferencesViewModel : ViewModelBase, IPreferencesViewModel
    {
        #region Private Constants

        // Interface languages by culture name; each but the default is offered only when its
        // file LanguagesPath + name + FileFormat is there.
        private const string DefaultCultureInfoName = "en-US";
        private const string DefaultCultureDisplayName = "English";
        private const string Russian = "ru-RU";
        private const string Ukrainian = "uk-UA";
        private const string Germany = Language.GermanCode;
        private const string Italian = "it-IT";
        private const string French = "fr-FR";
        private const string Spanish = Language.SpanishCode;
        private const string Portuguese = "pt-PT";
        private const string ChineseSim = "zh-CN";
        private const string ChineseTrad = "zh-TW";
        private const string Dutch = "nl-NL";
        private const string Polish = Language.PolishCode;
        private const string LanguagesPath = CleanMyPCPaths.sandrafolder;
        private const string FileFormat = ".xml";

        #endregion Private Constants

        #region Private Fields

        /// <summary>
        /// Culture name mapped to its localized display name; GetAvailableInterfaceLanguages
        /// filters this down to the languages whose file exists.
        /// </summary>
        private readonly Dictionary<string, string> allPossibleInterfaceLanguages;

        /// <summary>
        /// Language active when the window opened; OnClosedPreferencesView restores it unless OK
        /// was pressed.
        /// </summary>
        private readonly string currentLanguage;

        private readonly FileSystemWatcher reminderSettingsFileWatcher;

        /// <summary>
        /// Reminder types hidden from the notification list by the ReminderSettingsForTypes getter.
        /// </summary>
        private readonly List<ReminderType> notConfigurableReminderTypes;

        /// <summary>
        /// Set only by OnOkButtonClick, so the close handler keeps the newly chosen language
        /// instead of reverting it.
        /// </summary>
        private bool doNotSaveLanguage;

        private Dictionary<string, string> interfaceLanguages;

        private List<ReminderSettingsForType> reminderSettingsForTypes;

        #endregion Private Fields

        #region Public Constructors

        public PreferencesViewModel(
            IIgnoreListViewModel ignoreListViewModel,
            IScannerIgnoreListController ignoreList,
            IIgnoreListMigrationErrorWatcher ignoreListMigrationErrorWatcher)
        {
            IgnoreListViewModel = ignoreListViewModel;

            OkButtonCommand = new CommandModel(OnOkButtonClick);
            CancelButtonCommand = new CommandModel(OnCancelButtonClick);
            IgnoreButtonCommand = new CommandModel(OnIgnoreButtonClick);
            UpdateButtonCommand = new CommandModel(OnUpdateButtonClick);

            UserSettings.TempCurrent = UserSettings.Current.Clone(null);
            // Captured before any selection can change UserSettings.Current.InterfaceLanguage, so
            // it holds the language from before the dialog.
            currentLanguage = UserSettings.Current.InterfaceLanguage;

            ReminderSettingsGhost.TempCurrent = ReminderSettingsGhost.Current;
            // Cleared so that reminder settings are written on OK only if
            // OnNotificationStatusChanged fires during this session.
            ReminderSettingsGhost.TempCurrentChanged = false;
            reminderSettingsForTypes = new List<ReminderSettingsForType>();
            interfaceLanguages = new Dictionary<string, string>
            {
                { DefaultCultureInfoName, DefaultCultureDisplayName }
            };
            allPossibleInterfaceLanguages = new Dictionary<string, string>
            {
                { DefaultCultureInfoName, Res.DisplayLocale },
                { Russian, Res.DisplayLocale_ru_ru },
                { Ukrainian, Res.DisplayLocale_uk_ua },
                { Germany, Res.DisplayLocale_de_de },
                { Italian, Res.DisplayLocale_it_it },
                { French, Res.DisplayLocale_fr_fr },
                { Spanish, Res.DisplayLocale_es_es },
                { Portuguese, Res.DisplayLocale_pt_pt },
                { ChineseSim, Res.DisplayLocale_zh_cn },
                { ChineseTrad, Res.DisplayLocale_zh_tw },
                { Dutch, Res.DisplayLocale_nl_nl },
                { Polish, Res.DisplayLocale_pl_pl }
            };

            // Replaces the one-entry placeholder with the filtered list; it writes the field
            // directly, so no PropertyChanged is raised here.
            GetAvailableInterfaceLanguages();
            ReminderSettingsForTypes = ReminderSettingsGhost.TempCurrent.TypedSettings;
            // Watches only last-write changes to the settings file in the reminder save directory;
            // OnReminderSettingsExternalChanged narrows this further by file name.
            reminderSettingsFileWatcher = new FileSystemWatcher
            {
                Path = ReminderSettings.PathToSaveDir,
                NotifyFilter = NotifyFilters.LastWrite,
                Filter = HelpProvider.SettingsPath,
                EnableRaisingEvents = true
            };
            reminderSettingsFileWatcher.Changed += OnReminderSettingsExternalChanged;
            notConfigurableReminderTypes = new List<ReminderType>
            {
                ReminderType.Unknown,
                ReminderType.PerfomanceNotActive,
                ReminderType.WeeklyOptimize,
                ReminderType.AdGuardAppeared
            };
            // Starts error watching for the ignore list passed in; that list is not kept in a
            // field.
            ignoreListMigrationErrorWatcher.AttachIgnoreListErrorWatching(ignoreList);
        }

        #endregion Public Constructors

        #region Public Properties

        public ICommand OkButtonCommand { get; set; }

        public ICommand CancelButtonCommand { get; set; }

        public ICommand UpdateButtonCommand { get; set; }

        public ICommand IgnoreButtonCommand { get; set; }

        public IIgnoreListViewModel IgnoreListViewModel { get; }

        public Dictionary<string, string> InterfaceLanguages
        {
            get => interfaceLanguages;
            set
            {
                interfaceLanguages = value;
                RaisePropertyChanged(nameof(InterfaceLanguages));
            }
        }

        public List<ReminderSettingsForType> ReminderSettingsForTypes
        {
            // Builds a new list on every read: hidden types are dropped and the rest are sorted by
            // enum value. For example, an entry with type WeeklyOptimize never appears, however it
            // is stored.
            get => reminderSettingsForTypes
                .Where(reminder => notConfigurableReminderTypes.All(type => reminder.CurrentType != type))
                .OrderBy(item => item.CurrentType).ToList();
            set
            {
                reminderSettingsForTypes = value;
                RaisePropertyChanged(nameof(ReminderSettingsForTypes));
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Reads the language from UserSettings.Current rather than from the event args, and does
        /// nothing while LanguageManager.Current is null. The ignore list view model is told first
        /// so it can relocalize before the global language event is raised.
        /// </summary>
        public void InterfaceLanguageSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (LanguageManager.Current != null)
            {
                TranslationManager.Instance.CurrentLanguage =
                    new System.Globalization.CultureInfo(UserSettings.Current.InterfaceLanguage);
                IgnoreListViewModel?.OnLocalizationChanged();
                LanguageManager.Current.RaiseLanguageEvent();
            }
        }

        /// <summary>
        /// Watcher disposal errors are swallowed so the language check below still runs. Example:
        /// the window opens in en-US, ru-RU is picked, then Cancel is pressed; doNotSaveLanguage is
        /// false, so en-US is written back and re-raised. After OK, ru-RU stays.
        /// </summary>
        public void OnClosedPreferencesView(object sender, EventArgs e)
        {
            try
            {
                reminderSettingsFileWatcher?.Dispose();
            }
            catch
            {
            }

            if (UserSettings.Current.InterfaceLanguage != currentLanguage && !doNotSaveLanguage)
            {
                UserSettings.Current.InterfaceLanguage = currentLanguage;

                if (LanguageManager.Current != null)
                {
                    TranslationManager.Instance.CurrentLanguage =
                        new System.Globalization.CultureInfo(UserSettings.Current.InterfaceLanguage);
                    LanguageManager.Current.RaiseLanguageEvent();
                }
            }
        }

        public void OnPreferencesSelectedTabChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event that also bubbles from child selectors such as
            // combo boxes, so anything other than an added TabItem is ignored.
            if (e.AddedItems.Count <= 0 || e.AddedItems[0] is not TabItem tabItem)
            {
                return;
            }

            // Each known tab sends the same analytics event with the tab name as its label; a tab
            // with any other name sends nothing.
            switch (tabItem.Name)
            {
                case HelpProvider.GeneraLabel:
                    AnalyticsTracker.Current.SendEvent(
                        ScreensAnalytics.WindowPreferences,
                        CategoryAnalytics.ButtonPushed,
                        ActionAnalytics.PreferencesTabSelected,
                        HelpProvider.GeneraLabel);
                    break;
                case HelpProvider.PrivacyLabel:
                    AnalyticsTracker.Current.SendEvent(
                        ScreensAnalytics.WindowPreferences,
                        CategoryAnalytics.ButtonPushed,
                        ActionAnalytics.PreferencesTabSelected,
                        HelpProvider.PrivacyLabel);
                    break;
                case HelpProvider.NotificationLabel:
                    AnalyticsTracker.Current.SendEvent(
                        ScreensAnalytics.WindowPreferences,
                        CategoryAnalytics.ButtonPushed,
                        ActionAnalytics.PreferencesTabSelected,
                        HelpProvider.NotificationLabel);
                    break;
                case HelpProvider.ManualCleanLabel:
                    AnalyticsTracker.Current.SendEvent(
                        ScreensAnalytics.WindowPreferences,
                        CategoryAnalytics.ButtonPushed,
                        ActionAnalytics.PreferencesTabSelected,
                        HelpProvider.ManualCleanLabel);
                    break;
                case HelpProvider.AdvancedLabel:
                    AnalyticsTracker.Current.SendEvent(
                        ScreensAnalytics.WindowPreferences,
                        CategoryAnalytics.ButtonPushed,
                        ActionAnalytics.PreferencesTabSelected,
                        HelpProvider.AdvancedLabel);
                    break;
            }
        }

        /// <summary>
        /// Only marks the reminder settings as dirty; the values are copied and saved in
        /// UpdateReminderSettingsGhost when OK is pressed.
        /// </summary>
        public void OnNotificationStatusChanged(object sender, RoutedEventArgs e)
        {
            ReminderSettingsGhost.TempCurrentChanged = true;
        }

        #endregion Public Methods

        #region Private Methods


        /// <summary>
        /// Without a Window parameter nothing is saved. The order matters: doNotSaveLanguage is set
        /// before window.Close so that OnClosedPreferencesView, if it runs on close, keeps the
        /// chosen language, and the service is signalled only after Current has been saved.
        /// </summary>
        private void OnOkButtonClick(object obj)
        {
            if (obj is not Window window)
            {
                return;
            }

            doNotSaveLanguage = true;
            PreferencesAnalytics.SendPreferencesChangedAnalytics(IgnoreListViewModel);
            // Runs the ignore list's own save command before the user settings are written.
            IgnoreListViewModel.SaveLanguageIgnoreListCommand.Execute(null);
            var oldUserSettings = UserSettings.TempCurrent.Clone(UserSettings.Current);
            UserSettings.Current.Save(true);
            NotifyServicePreferencesChanged();
            UpdateReminderSettingsGhost();
            window.Close();
        }

        private void OnCancelButtonClick(object obj)
        {
            (obj as Window)?.Close();
        }

        /// <summary>
        /// Opens the ignore list modally, owned by the preferences window and sharing the same
        /// IgnoreListViewModel, so edits made there are part of what OK later saves.
        /// </summary>
        private void OnIgnoreButtonClick(object obj)
        {
            if (obj is Window window)
            {
                _ = new IgnoreListView
                {
                    Owner = window,
                    DataContext = IgnoreListViewModel
                }.ShowDialog();
            }
        }

        /// <summary>
        /// The update dialog is modal, so PrivacyLastCheckDate is set only after it returns. The
        /// date goes into UserSettings.Current in memory and is persisted when Current is saved.
        /// </summary>
        private void OnUpdateButtonClick(object obj)
        {
            AnalyticsTracker.Current.SendEvent(
                ScreensAnalytics.WindowPreferences,
                CategoryAnalytics.ButtonPushed,
                ActionAnalytics.WindowTransition,
                HelpProvider.UpdatesLinkValue);
            DevMateCmpc.Current.CheckUpdates();
            RunUpdateWindow();

            UserSettings.Current.PrivacyLastCheckDate = DateTime.Now;
        }

        /// <summary>
        /// Rebuilds the language list in the dictionary's enumeration order. The default culture is
        /// always added, under the fixed name English rather than Res.DisplayLocale. Any other
        /// culture is added only if LanguagesPath + name + .xml exists, e.g. ru-RU is kept only
        /// when a file ending in ru-RU.xml is found. The path is built by plain concatenation, so
        /// LanguagesPath must end with a separator.
        /// </summary>
        private void GetAvailableInterfaceLanguages()
        {
            interfaceLanguages = new Dictionary<string, string>();
            foreach (var cultureTuple in allPossibleInterfaceLanguages)
            {
                if (cultureTuple.Key == DefaultCultureInfoName)
                {
                    interfaceLanguages.Add(DefaultCultureInfoName, DefaultCultureDisplayName);
                }
                else if (File.Exists(LanguagesPath + cultureTuple.Key + FileFormat))
                {
                    interfaceLanguages.Add(cultureTuple.Key, cultureTuple.Value);
                }
            }
        }

        /// <summary>
        /// Reads a version value from an HKLM subkey opened with write access. If the key is
        /// missing or empty, or opening it throws (the error is logged), en-US is used as the
        /// value. That value is formatted into the updater arguments, and the update window is then
        /// shown modally.
        /// </summary>
        private void RunUpdateWindow()
        {
            var registryHelper = new RegistryHelper();
            var bunVersion = string.Empty;
            try
            {
                var updatesRegistryKey =
                    registryHelper.rkHKLM.OpenSubKey(Res.subKey, true);
                if (updatesRegistryKey != null)
                {
                    bunVersion = Convert.ToString(updatesRegistryKey.GetValue(Res.subKeyValue));
                }
            }
            catch (Exception)
            {
                global::Common.Logger.Log(
                    DateTime.Now,
                    "RegistryKey create and write error");
            }

            if (string.IsNullOrEmpty(bunVersion))
            {
                bunVersion = DefaultCultureInfoName;
            }

            DMUpdatesFrameworkSettings.UpdateArguments = string.Format(Res.updateArgs, bunVersion);
            // Registers the same shutdown that is passed to the window below, so it runs just
            // before the external updater starts.
            DMUpdatesFrameworkSettings.ActionBeforeStartUpdater = () => InstallUpdate();

            var dmUpdatesWindow = new DMUpdatesWindow(
                null,
                InstallUpdate,
                null,
                ScreensAnalytics.WindowPreferences,
                false)
            {
                BigIconSource = new System.Windows.Media.Imaging.BitmapImage(
                  new Uri(ComponentsInformation.BigIconFilepath))
            };
            _ = dmUpdatesWindow.ShowDialog();
        }

        /// <summary>
        /// Ends the whole application; it is used as the update window's callback and as
        /// ActionBeforeStartUpdater.
        /// </summary>
        private void InstallUpdate()
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Sends a custom control code to the Windows service named by LoggingWindowsServiceName.
        /// Any failure, such as a missing or stopped service, is swallowed so OK still closes the
        /// window.
        /// </summary>
        private void NotifyServicePreferencesChanged()
        {
            try
            {
                ServiceController controller = new(global::Common.Wcf.WCFClientHelper.LoggingWindowsServiceName);
                controller.ExecuteCommand((int)ReminderServiceSignal.PreferncesChanged);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs only when a notification toggle changed. It copies only the disabled-by-user flags
        /// from TempCurrent into Current and saves them; the result of Save is discarded.
        /// </summary>
        private void UpdateReminderSettingsGhost()
        {
            if (!ReminderSettingsGhost.TempCurrentChanged)
            {
                return;
            }

            var ram = ReminderSettingsGhost.Current;
            ReminderSettingsGhost.CopyIsDisabledByUser(ReminderSettingsGhost.TempCurrent, ram);
            _ = ram.Save();
        }

        /// <summary>
        /// The watcher also fires for other writes that match its filter, so only the reminder
        /// settings file name triggers a reload. Current is invalidated, TempCurrent is re-pointed
        /// to it, and the list is reassigned through the property so the view refreshes.
        /// </summary>
        private void OnReminderSettingsExternalChanged(object sender, FileSystemEventArgs e)
        {
            if (e.Name == Res.ReminderSettingsFileName)
            {
                ReminderSettingsGhost.Current.Invalidate();
                ReminderSettingsGhost.TempCurrent = ReminderSettingsGhost.Current;
                ReminderSettingsForTypes = ReminderSettingsGhost.TempCurrent.TypedSettings;
            }
        }

        #endregion Private Methods
    }
}
