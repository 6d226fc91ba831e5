/*
 * Holds the application's persisted preferences as one process-wide instance. The instance is
 * loaded from an XML file in the machine-wide application data folder, corrected, and then
 * refreshed from a remote JSON configuration. Reading Current under a shared lock loads the file,
 * or writes and reloads defaults when loading yields nothing, and then runs SomeMagicWithValues to
 * reconcile values with the registry and the assembly version. After that it starts
 * UpdateFromRemoteConfig in the background, which populates the instance from JSON matched by the
 * short JsonProperty names, keeps a backup of the response, and falls back to that backup or to
 * revision zero after an upgrade. Save and the update-check helpers write the file and mirror
 * selected flags into a machine registry key, while Clone and GetCrashReportString walk the
 * properties by reflection, filtered by the NotClonning and NotSent attributes.
 */
namespace CleanMyPC.Common
{
    using Alvario.Common;
    using Alvario.Common.GoogleAnalytics;
    using Alvario.Data.Attributes;
    using Alvario.Data.Utilities;
    using Alvario.Infrastructure;
    using Alvario.Infrastructure.Collections;
    using Alvario.Infrastructure.Enums.Settings;
    using Alvario.Infrastructure.InAppAbTests;
    using Alvario.Infrastructure.Interfaces;
    using Alvario.Infrastructure.RemoteConfiguration;
    using Alvario.Infrastructure.UserSettings;
    using Alvario.Modules.Analytics;
    using Alvario.Modules.Language.Managers;
    using Alvario.Modules.Logging.Loggers;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using LoadSettings = global::Common.LoadSettings;
    using MessageTypes = Alvario.Infrastructure.MessageManager.MessageTypes;

    /// <summary>
    /// Main settings wich also include settings for DevMate
    /// </summary>
    [XmlRoot("Preferences")]
    public sealed class UserSettings : global::Common.XmlParser<UserSettings>, INotifyPropertyChanged, global::Common.ISettingsController, IXmlParser, IUserSettings
    {
        #region Constants and statics

        /// <summary>
        /// Bytes in one gibibyte, 1024 × 1024 × 1024; SaveDefault doubles it to get the 2 GiB
        /// default recycle monitor size.
        /// </summary>
        private const long OneGig = 1073741824L;
        /// <summary>
        /// Recycle-monitor sizes in bytes, in ascending order: 0, 100 MiB, 500 MiB, then 1, 2, 4,
        /// 8, 16 and 32 GiB. FindClosestValueSliderIndex maps any size to an index here, and
        /// SomeMagicWithValues snaps the loaded size to one of these entries. Index 4 (2 GiB)
        /// replaces a size that snaps to zero. The array is ascending and ties keep the earlier
        /// index, so a size exactly halfway between two steps snaps down.
        /// </summary>
        public static long[] SliderSteps = new long[] { 0, 104857600, 524288000, OneGig, 2147483648, 4294967296, 8589934592, 17179869184, 34359738368 };
        /// <summary>
        /// The instance returned by Current. The Current getter and setter and Invalidate read and
        /// write it under _currentLockObj, while Refresh and SomeMagicWithValues assign or use it
        /// directly.
        /// </summary>
        private static UserSettings _current;
        /// <summary>
        /// Second instance exposed through TempCurrent; it is stored and returned without locking,
        /// and this class never loads or saves it.
        /// </summary>
        private static UserSettings _tempCurrent;
        /// <summary>
        /// Single monitor guarding _current, the invalidation flag and the creation of a
        /// remote-configuration task. Monitor locks are re-entrant, so UpdateFromRemoteConfig can
        /// take it again while the Current getter on the same thread already holds it.
        /// </summary>
        private static readonly object _currentLockObj = new object();
        /// <summary>
        /// Set when the saved settings carry a newer version than the running assembly. It lives
        /// only in memory because HasFailture is XmlIgnore.
        /// </summary>
        private bool _hasFailture;
        /// <summary>
        /// Install date cached by CMPInstallDate. It stays null, and the registry is read again on
        /// each get, until a parsable date has been found.
        /// </summary>
        private static DateTime? cmpInstallDate = null;
        /// <summary>
        /// Backing field for DebugModeOperation; its debug flags decide which remote configuration
        /// server a new manager targets.
        /// </summary>
        private IDebugModeOperation debugModeOperation;
        /// <summary>
        /// The one remote-configuration task for this instance, whether running or finished. It is
        /// volatile so the unlocked first check in UpdateFromRemoteConfig sees a task published
        /// under the lock. While it is non-null every call returns it instead of fetching again.
        /// CleanUpdatingFromRemoteConfigTask, Invalidate(true) and a switch of debug server reset
        /// it.
        /// </summary>
        private volatile Task<RemoteConfigurationState> updatingFromRemoteConfigurationTask;

        /// <summary>
        /// Static switch read by the Current getter after loading; when false, the loaded instance
        /// is returned without starting a remote-configuration update.
        /// </summary>
        [NotClonning]
        [XmlIgnore]
        public static bool CanUpdateFromRemoteConfiguration { get; set; } = true;

        /// <summary>
        /// Constructor
        /// </summary>
        static UserSettings()
        {
            // All five paths sit under the machine-wide application data folder, so every Windows
            // account on the machine shares the same settings, base, autorun and remote backup
            // files. The properties have public setters, so they can be pointed elsewhere before
            // the first read of Current.
            PathToSave = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\SelbeTo\CleanMyPC\settings.xml";
            PathToXmlBase = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\SelbeTo\CleanMyPC\base.xml";
            PathToTempXmlBase = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\SelbeTo\CleanMyPC\base.temp.xml";
            PathToXmlAutorun = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\SelbeTo\CleanMyPC\Autorun.xml";
            PathRemoteConfigurationBackupToSave = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\SelbeTo\CleanMyPC\remote.json";
        }

        /// <summary>
        /// BlackFriday
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "sofjcn")]
        public string SpecialOfferForJackCampaignName { get; set; } = "sale_campaign_ColdLaunch_SpecialSaleForJack";

        /// <summary>
        /// BlackFriday
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "sofjd")]
        public int SpecialOfferForJackDiscount { get; set; } = 30;

        /// <summary>
        /// BlackFriday
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "sofjmlc")]
        public int SpecialOfferForJackMinimumLaunchesCount { get; set; } = 10;

        /// <summary>
        /// BlackFriday
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "sofjr", ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace)]
        public string[] SpecialOfferForJackRegions { get; set; } = new[] { "CA" };

        /// <summary>
        /// Black Friday
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "sjddoi")]
        public int StartJackDiscountDaysOffsetInstall { get; set; } = 60;

        /// <summary>
        /// Black Friday
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "sjddou")]
        public int StartJackDiscountDaysOffsetUpdate { get; set; } = 14;

        /// <summary>
        /// Lorritra -> D02523-397 - Resubscription offer - CMPC - Mac(MI)
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "ks")]
        public Alvario.Infrastructure.Lorritra.LorritraSettings LorritraSettings { get; set; } = new Alvario.Infrastructure.Lorritra.LorritraSettings();
        #endregion Constants and statics

        #region Contructors

        #endregion Contructors

        #region Data members

        /// <summary>
        /// Defaults to 1. SomeMagicWithValues resets any loaded value outside 1 to 4 back to 1,
        /// while SaveDefault writes 2 for a new file.
        /// </summary>
        private int advancedSecureEraseLevel = 1;

        /// <summary>
        /// The field default is true, but SaveDefault writes false, so a freshly created settings
        /// file has this option off.
        /// </summary>
        private bool enableSecureEraseDropAgent = true;

        /// <summary>
        /// Cleared by SomeMagicWithValues when the stored recycle monitor size snaps to zero.
        /// </summary>
        private bool isRecycleBinMonitorEnable = true;

        /// <summary>
        /// Defaults to en-US, which is also the value the InterfaceLanguage setter falls back to
        /// when no matching language file exists.
        /// </summary>
        private string interfaceLanguage = "en-US";

        /// <summary>
        /// Can be forced to true at load from the registry's last-run status value; nothing in this
        /// class assigns false to it.
        /// </summary>
        private bool lastTimeFinishedOk = true;

        /// <summary>
        /// Size in bytes; it is snapped to a SliderSteps entry every time Current loads the
        /// settings.
        /// </summary>
        private long advancedRecycleMonitorSize;

        private CleanerStatisticList cleanStatistics;

        private string dbVersion;

        private LanguageList languageSettings;

        /// <summary>
        /// LastScanDate is XmlIgnore, so this value reaches the XML through LastScanDateString.
        /// </summary>
        private DateTime lastScanDate;

        private long lastTimeCleaned;

        private ScanStatisticList lastTimeScanned;

        private DateTime lastUninstallerSuggestionDate;

        private DateTime? lastResubscriptionShownDate;

        /// <summary>
        /// Reaches the XML through LastUpdatedDateString; SomeMagicWithValues stamps it whenever it
        /// writes a new Version.
        /// </summary>
        private DateTime lastUpdatedDate;

        /// <summary>
        /// Reaches the XML through PrivacyLastCheckDateString, because PrivacyLastCheckDate is
        /// XmlIgnore.
        /// </summary>
        private DateTime privacyLastCheckDate;

        private long registryCleanedCount;

        /// <summary>
        /// Reaches the XML through RegistryLastScanDateString, because RegistryLastScanDate is
        /// XmlIgnore.
        /// </summary>
        private DateTime registryLastScanDate;

        private long registryLastTimeCleaned;

        private long registryTotalCleaned;

        private CleanerStatisticList scanStatistics;

        /// <summary>
        /// Replaced on every load with the culture names gathered by SomeMagicWithValues.
        /// </summary>
        private StringList systemCultures;

        /// <summary>
        /// May hold a negative value read from a stored file; both SomeMagicWithValues and the
        /// TotalCleaned getter turn a negative value into 0.
        /// </summary>
        private long totalCleaned;

        #endregion Data members

        #region Public service members

        /// <summary>
        /// The default RemoteConfigurationManager is constructed with this revision. PopulateObject
        /// matches the __RCR__ key, so a remote response that carries it overwrites this value
        /// along with the rest.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "__RCR__")]
        public int RemoteConfigurationRevision { get; set; }
        /// <summary>
        /// Set by SomeMagicWithValues when the saved version is older than the assembly. While it
        /// is true, a failed remote check falls back to the backup file and then to revision 0. A
        /// successful remote fetch or backup restore clears it.
        /// </summary>
        public bool RestoreRemoteConfiguration { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "mcabt")]
        public MyComputerActivationButtonType MyComputerActivationButtonType { get; set; }

        /// <summary>
        /// The short JSON key, not the property name, is what a remote response must use to set
        /// this value, so the JsonProperty name must stay fixed for remote values to keep applying.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "actt")]
        public ActivationTestType ActivationTestType { get; set; }
        #endregion Public service members
        #region Public

        /// <summary>
        /// Drops the remembered task so the next UpdateFromRemoteConfig call starts a new fetch. A
        /// task already running is not stopped and still populates this instance when it finishes.
        /// </summary>
        public void CleanUpdatingFromRemoteConfigTask()
        {
            this.updatingFromRemoteConfigurationTask = null;
        }

        /// <summary>
        /// Обновляем настройки из удаленного конфигурационного репозитория
        /// </summary>
        /// <returns></returns>
        public Task<RemoteConfigurationState> UpdateFromRemoteConfig(IRemoteConfigurationManager remoteConfigurationManager = null, IRemoteConfigurationHttpWebRequestFactory httpWebRequestFactory = null)
        {
            // Unlocked fast path: once a task exists, running or completed, callers share it and
            // no second request is made.
            if (this.updatingFromRemoteConfigurationTask != null)
            {
                return this.updatingFromRemoteConfigurationTask;
            }

            // Checking again under the lock stops two concurrent callers from both creating a
            // task.
            lock (_currentLockObj)
            {
                if (this.updatingFromRemoteConfigurationTask != null)
                {
                    return this.updatingFromRemoteConfigurationTask;
                }

                // Without an injected manager, one is built from the current revision and the
                // debug-server choice. The factory argument, null included, is passed to
                // CanExecuteUpdate unchanged.
                if (remoteConfigurationManager == null)
                {
                    remoteConfigurationManager = new RemoteConfiguration.RemoteConfigurationManager(this.RemoteConfigurationRevision, this.UseDebugRemoteConfigurationServer);
                }

                // The work runs on the thread pool through StartNew and the task is returned at
                // once; the Current getter does not wait on it.
                this.updatingFromRemoteConfigurationTask = Task<RemoteConfigurationState>.Factory.StartNew(() =>
                {
                    LoggerBase<LoggerCmpc>.Current.LogInfo("Start check remote configuration! " + string.Format("RestoreRemoteConfiguration: {0}", this.RestoreRemoteConfiguration));
                    // Only a Success result leads to population from this manager. Any other state
                    // either ends the task or, when RestoreRemoteConfiguration is set, starts the
                    // fallback chain below.
                    var result = remoteConfigurationManager.CanExecuteUpdate(httpWebRequestFactory);
                    LoggerBase<LoggerCmpc>.Current.LogInfo(string.Format("CanExecuteUpdate: {0}", result));

                    if (result == RemoteConfigurationState.Success)
                    {
                        LoggerBase<LoggerCmpc>.Current.LogInfo("Start populate from remote configuration");
                        // The response is backed up after population is attempted, whatever
                        // PopulateRemoteConfig returned, and the restore flag is cleared because a
                        // fresh response arrived.
                        var isPopulated = this.PopulateRemoteConfig(remoteConfigurationManager.ResponseString);
                        this.BackupRemoteConfig(remoteConfigurationManager.ResponseString);
                        this.RestoreRemoteConfiguration = false;
                    }
                    else if (this.RestoreRemoteConfiguration)
                    {
                        LoggerBase<LoggerCmpc>.Current.LogInfo("TryRestoreRemoteConfig");
                        // First fallback: reapply the last saved response. If it applies, the task
                        // ends here and returns the non-success state from the remote check, not
                        // Success.
                        if (this.TryRestoreRemoteConfig())
                        {
                            LoggerBase<LoggerCmpc>.Current.LogInfo("Restored from remote");
                            this.RestoreRemoteConfiguration = false;
                            return result;
                        }

                        LoggerBase<LoggerCmpc>.Current.LogInfo("CMPC Revision ZERO restore");
                        // Second fallback: ask again with revision 0 instead of the stored
                        // revision. On success the response is applied and backed up like a normal
                        // update; otherwise the flag stays set for the next attempt.
                        remoteConfigurationManager = new RemoteConfiguration.RemoteConfigurationManager(0, this.UseDebugRemoteConfigurationServer);
                        result = remoteConfigurationManager.CanExecuteUpdate(httpWebRequestFactory);
                        if (result == RemoteConfigurationState.Success)
                        {
                            var isPopulated = this.PopulateRemoteConfig(remoteConfigurationManager.ResponseString);
                            this.BackupRemoteConfig(remoteConfigurationManager.ResponseString);
                            this.RestoreRemoteConfiguration = false;
                        }
                    }

                    LoggerBase<LoggerCmpc>.Current.LogInfo("End check remote configuration");
                    // The returned state comes from the last remote check made: the first one, or
                    // the revision-0 retry when the fallback ran and no backup could be applied.
                    return result;
                });

                return this.updatingFromRemoteConfigurationTask;
            }
        }

        /// <summary>
        /// Writes the raw response text to PathRemoteConfigurationBackupToSave, which is where
        /// TryRestoreRemoteConfig later reads it when the server delivers no update.
        /// </summary>
        private void BackupRemoteConfig(string value)
        {
            var backupManager = new RemoteConfiguration.RemoteConfigurationBackupManager();
            var isSaved = backupManager.Save(UserSettings.PathRemoteConfigurationBackupToSave, value);
        }

        /// <summary>
        /// Applies JSON onto this very instance with Json.NET's PopulateObject. Each JSON member is
        /// matched to a property by its JsonProperty name or otherwise by its property name, and
        /// properties absent from the JSON keep their values. A parse or conversion exception is
        /// logged and reported as false.
        /// </summary>
        private bool PopulateRemoteConfig(string responseString)
        {
            try
            {
                Newtonsoft.Json.JsonConvert.PopulateObject(responseString, this);
                return true;
            }
            catch (Exception e)
            {
                LoggerBase<LoggerCmpc>.Current.LogError("PopulateRemoteConfig", e);
            }

            return false;
        }

        /// <summary>
        /// Returns false both when the backup file cannot be loaded and when its content fails to
        /// populate this instance.
        /// </summary>
        private bool TryRestoreRemoteConfig()
        {
            var backupManager = new RemoteConfiguration.RemoteConfigurationBackupManager();
            if (backupManager.Load(UserSettings.PathRemoteConfigurationBackupToSave, out string remoteConfigString))
            {
                return this.PopulateRemoteConfig(remoteConfigString);
            }

            return false;
        }
        #endregion Public

        #region Static Properties

        #region Properties

        /// <summary>
        /// Получает или устанавливает _current
        /// </summary>
        [NotSent]
        public static UserSettings Current
        {
            get
            {
                // Everything below runs under the lock, including file access, registry reads and
                // SomeMagicWithValues, so concurrent first reads wait instead of loading twice.
                lock (_currentLockObj)
                {
                    if (_current != null)
                    {
                        // A pending invalidation discards the cached instance and resets the flag,
                        // which forces the block below to load a fresh instance from disk.
                        if (UserSettings.IsInvalidate)
                        {
                            _current = null;
                            UserSettings.IsInvalidate = false;
                        }
                    }

                    if (_current == null)
                    {
                        Program.InternalLog("PathToSave " + UserSettings.PathToSave);
                        // GetObject comes from the XmlParser base class; a null result is treated
                        // as no usable file.
                        _current = GetObject(PathToSave);
                        if (_current == null)
                        {
                            // When nothing usable loads, defaults are written to PathToSave and
                            // read back, so a default instance is returned only after it has been
                            // loaded from that file.
                            SaveDefault(true);

                            _current = GetObject(PathToSave);
                        }

                        if (_current != null)
                        {
                            // SomeMagicWithValues works on _current, so it must run after the
                            // assignment above. It can also set RestoreRemoteConfiguration, which
                            // changes how the remote update started next behaves.
                            SomeMagicWithValues();

                            if (CanUpdateFromRemoteConfiguration)
                            {
                                // Started without waiting. UpdateFromRemoteConfig takes the same
                                // lock again, which is allowed because this thread already holds
                                // it.
                                var isExecuted = _current.UpdateFromRemoteConfig();
                            }

                            Program.InternalLog("SomeMagicWithValues --> success");
                        }
                    }

                    // Returns null when even the freshly written defaults could not be loaded.
                    return _current;
                }
            }

            set
            {
                // An assigned object is stored as it is: no file load, no value corrections and no
                // remote update run for it.
                lock (_currentLockObj)
                {
                    _current = value;
                }
            }
        }

        [XmlIgnore]
        [NotClonning]
        public IDebugModeOperation DebugModeOperation
        {
            get => this.debugModeOperation;
            set
            {
                lock (_currentLockObj)
                {
                    // The debug-server choice is compared before and after the swap. Only a change
                    // of server restarts the remote update, so assigning an operation with the
                    // same effective choice does nothing more.
                    var prevDebugRemoteConfig = this.UseDebugRemoteConfigurationServer;
                    this.debugModeOperation = value;

                    if (this.UseDebugRemoteConfigurationServer != prevDebugRemoteConfig)
                    {
                        try
                        {
                            // The restart runs on its own task. It waits for any fetch still in
                            // progress, discards it and starts a new one against the newly chosen
                            // server, so the setter returns without blocking on the network.
                            Task.Factory.StartNew(() =>
                            {
                                if (this.updatingFromRemoteConfigurationTask != null)
                                {
                                    this.updatingFromRemoteConfigurationTask.Wait();
                                }

                                this.updatingFromRemoteConfigurationTask = null;
                                var isExecuted = this.UpdateFromRemoteConfig();
                            });
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        [XmlIgnore]
        [NotClonning]
        private bool UseDebugRemoteConfigurationServer
        {
            // True only when a debug operation is set, it reports debug mode, and its
            // LoadIsDebugRemoteConfiguration flag is on; any other combination uses the regular
            // server.
            get
            {
                var debugModeOperation = this.DebugModeOperation;
                if (debugModeOperation != null && debugModeOperation.IsDebugMode)
                {
                    return debugModeOperation.LoadIsDebugRemoteConfiguration;
                }

                return false;
            }
        }

        /// <summary>
        /// Флаг для чистки синглтона
        /// </summary>
        [XmlIgnore]
        public static bool IsInvalidate { get; set; }

        /// <summary>
        /// Гет и сет для временого инстенса
        /// </summary>
        [NotSent]
        public static UserSettings TempCurrent
        {
            get { return _tempCurrent; }

            set { _tempCurrent = value; }
        }

        /// <summary>
        /// Возможность шифровать xml файл
        /// </summary>
        [NotClonning]
        [XmlIgnore]
        [NotSent]
        public override bool Crypt { get { return true; } }

        /// <summary>
        /// Где будет сохранен xml файл
        /// </summary>
        public static string PathToSave { get; set; }

        public static string PathRemoteConfigurationBackupToSave { get; set; }

        /// <summary>
        /// Получает путь по умолчанию для обычного хмл файла
        /// </summary>
        public static string PathToXmlBase { get; set; }

        /// <summary>
        /// Получает путь по умолчанию для временного хмл файла
        /// </summary>
        public static string PathToTempXmlBase { get; set; }

        /// <summary>
        /// Получает путь по умолчанию для хмл файла автозапуска
        /// </summary>
        public static string PathToXmlAutorun { get; set; }

        /// <summary>
        /// Получает количество операций
        /// </summary>
        [NotClonning]
        [NotSent]
        public static long CountOfActions { get { return 524288000; } }

        /// <summary>
        /// Получает или устанавливает ошибку которая была при последней операции
        /// </summary>
        [XmlIgnore]
        [NotSent]
        [NotClonning]
        public bool HasFailture
        {
            get { return _hasFailture; }

            set { _hasFailture = value; }
        }
        #endregion Properties
        #endregion Static Properties

        #region Non static public props
        #endregion Non static public props

        #region Events

        /// <summary>
        /// Возвращает или задает событие PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Check closed status
        /// </summary>
        public bool GetClosedStatus(string id)
        {
            // An unknown id and a missing dictionary both read as not closed (false).
            if (CloseablePromosClosedStatus != null && CloseablePromosClosedStatus.ContainsKey(id))
            {
                return CloseablePromosClosedStatus[id];
            }

            return false;
        }

        /// <summary>
        /// Set closed status
        /// </summary>
        public void SetClosedStatus(string id, bool status)
        {
            // The dictionary is created on the first write, and writing an existing id overwrites
            // its status. Nothing here saves the settings file.
            if (CloseablePromosClosedStatus == null)
            {
                CloseablePromosClosedStatus = new XmlSerializableDictionary<string, bool>();
            }

            CloseablePromosClosedStatus[id] = status;
        }
        #endregion Events

        /// <summary>
        /// Проверяет сохранен ли хмл файл
        /// </summary>
        /// <returns>если он есть - true. если его нет - false</returns>
        public static bool IsFileSettingsExists()
        {
            // Checks only that the file exists, not that it loads.
            return File.Exists(PathToSave);
        }

        /// <summary>
        /// перезагрузка синглтона
        /// </summary>
        public void Refresh()
        {
            // Reloads from disk outside the Current getter's path: it assigns _current without
            // consulting IsInvalidate and starts no remote update. If loading yields null,
            // _current becomes null and the next read of Current writes defaults.
            Program.InternalLog("UserSettings Refresh UnSome");

            _current = GetObject(PathToSave);
            if (_current != null)
            {
                Program.InternalLog("UserSettings Refresh Some");
                // The corrections run only on a loaded instance, since SomeMagicWithValues works
                // on _current.
                SomeMagicWithValues();
            }
        }

        /// <summary>
        /// Метод для загрузки значений в слайдер
        /// </summary>
        /// <param name="d">значение для поиска</param>
        /// <returns>индекс найденного/ближайшего значения</returns>
        public static int FindClosestValueSliderIndex(long d)
        {
            Program.InternalLog("FindClosestValueSliderIndex");
            // An exact match returns at once; for example, d = 1073741824 (1 GiB) gives index 3.
            var exactIndex = Array.IndexOf(UserSettings.SliderSteps, d);
            if (exactIndex != -1)
            {
                return exactIndex;
            }

            // Otherwise a linear scan keeps the step with the smallest absolute distance, and the
            // strict comparison makes ties keep the earlier index. Example: 300 MiB (314572800) is
            // 209715200 bytes from both 100 MiB and 500 MiB, so index 1 is returned. 700 MiB
            // (734003200) is closer to 500 MiB, giving index 2. A negative input lands on index 0.
            long closestDiff = long.MaxValue;
            int closestIndex = 0;
            for (int i = 0; i < UserSettings.SliderSteps.Length; i++)
            {
                long currentDiff = d - UserSettings.SliderSteps[i];
                if (Math.Abs(currentDiff) < Math.Abs(closestDiff))
                {
                    closestDiff = currentDiff;
                    closestIndex = i;
                }
            }
            Program.InternalLog("end FindClosestValueSliderIndex");
            return closestIndex;
        }

        /// <summary>
        /// Загружает некоторые значения post фактум
        /// </summary>
        /// <param name="saveIfChanged">Если true - проверяет и устанавливает значения для Save</param>
        public void PostLoadSomeMagicWithValues(bool saveIfChanged = true)
        {
            // Keeps DbVersion in step with the version of the scanner base returned by
            // ScannerMasterClass.LoadBase(false); a missing base or base version leaves it
            // untouched.
            bool isSettingsChanged = false;

            var programBase = ScannerMasterClass.LoadBase(false);
            if (programBase != null && programBase.Version != null)
            {
                if (programBase.Version != this.DbVersion)
                {
                    this.DbVersion = programBase.Version;
                    isSettingsChanged = true;
                }
            }

            // The file is written only when the version changed and the caller allows it. Passing
            // false leaves the new DbVersion in memory until some later save.
            if (isSettingsChanged && saveIfChanged)
            {
                this.Save();
            }
        }

        #region Serialize Object

        /// <summary>
        /// Выполняет Сериализацию UserSettings
        /// </summary>
        /// <param name="isBackup">нужна ли резервная копия</param>
        public void Save(bool isBackup = true)
        {
            // The analytics tracker receives the privacy flag before writing, so it matches the
            // value being saved.
            AnalyticsTracker.Current.PrivacyShareSystemInfo = this.PrivacyShareSystemInfo;
            // The settings file is written first, and the registry mirror below cannot undo it.
            SaveObject(this, PathToSave, isBackup);

            RegistryKey registryKey = null;
            try
            {
                // Установка + анонимная аналитика
                registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\SelbeTo\\" + Constants.CMPCRegistryPath, true);
                // A missing key is skipped silently, and any exception from opening or writing it
                // is swallowed, so a registry failure neither reverses nor reports on the file
                // save.
                if (registryKey != null)
                {
                    // Written as an int, so the registry holds a DWORD of 1 or 0.
                    // SomeMagicWithValues reads this value back at load and compares its text with
                    // the true and false flag constants.
                    registryKey.SetValue(Constants.REGISTRY_VALUE_PRIVACY_SHARE_SYSTEM_INFO, this.PrivacyShareSystemInfo ? 1 : 0);
                }
            }
            catch
            {
            }
            finally
            {
                registryKey?.Close();
            }
        }

        /// <summary>
        /// Если не существует файла - дадим значения по умолчанию
        /// </summary>
        /// <param name="isBackup">is backup</param>
        public static void SaveDefault(bool isBackup = true)
        {
            // Builds a fresh instance whose field initializers supply most defaults, overrides
            // several of them and writes it straight to PathToSave. _current is not touched, so
            // callers such as the Current getter must load the file afterwards.
            UserSettings newSettings = new UserSettings();

            // LoadSettings becomes Special for any run that IsFirstStartCheck does not report as
            // the first start.
            if (!DevMateCmpc.IsFirstStartCheck())
            {
                newSettings.LoadSettings = LoadSettings.Special;
            }

            newSettings.EnableSounds = true;
            newSettings.PrivacyCheckForUpdatesAutomatically = true;
            newSettings.AutomaticCleanSystemJunk = true;
            // 2 × OneGig = 2147483648 bytes, which is SliderSteps[4], the same size
            // SomeMagicWithValues substitutes for a zero size.
            newSettings.AdvancedRecycleMonitorSize = OneGig * 2;
            // Level 2 lies inside the 1 to 4 range that SomeMagicWithValues enforces.
            newSettings.AdvancedSecureEraseLevel = 2;
            newSettings.lastTimeFinishedOk = true;
            newSettings.PrivacyShareSystemInfo = true;
            newSettings.EnableSecureEraseDropAgent = false;
            newSettings.ProgramName = Constants.CMPCRegistryPath;

            // Unlike Save, no registry value is written here; only the analytics tracker receives
            // the privacy flag.
            AnalyticsTracker.Current.PrivacyShareSystemInfo = newSettings.PrivacyShareSystemInfo;
            SaveObject(newSettings, PathToSave, isBackup);
        }

        /// <summary>
        /// Клонирует поля настроек
        /// </summary>
        /// <param name="newSets">Поля в этот экземпляр</param>
        /// <returns>Клонированные поля</returns>
        public UserSettings Clone(UserSettings newSets = null)
        {
            // A supplied instance is filled in place and returned. Otherwise a new instance starts
            // from the field initializers, so properties skipped below keep those defaults, or the
            // target's existing values.
            UserSettings result = newSets ?? new UserSettings();

            // ~BindingFlags.Static sets every flag except Static, including DeclaredOnly and
            // NonPublic. The loop therefore visits each instance property declared on this class,
            // private ones and explicit interface implementations included, but none inherited
            // from the base parser.
            foreach (PropertyInfo propertyInfo in typeof(UserSettings).GetProperties(~BindingFlags.Static))
            {
                bool isNeedClone = true;
                bool isCustomClone = false;
                // NotClonning wins even when ImlementsCustomClonning is also present, because the
                // property is skipped. In this class that leaves LanguageSettings and
                // SystemCultures as the only custom-cloned properties.
                object[] attributes = propertyInfo.GetCustomAttributes(false);
                foreach (object k in attributes)
                {
                    if (k is NotClonningAttribute)
                    {
                        isNeedClone = false;
                        break;
                    }

                    if (k is ImlementsCustomClonningAttribute)
                    {
                        isCustomClone = true;
                    }
                }

                if (!isNeedClone)
                {
                    continue;
                }

                // The custom path calls a public Clone(x) on the property type with a null
                // argument; a null property value is copied as null.
                if (isCustomClone)
                {
                    object value = propertyInfo.GetValue(this, null);
                    propertyInfo.SetValue(
                        result,
                        value == null ? null : propertyInfo.PropertyType.GetMethod("Clone").Invoke(value, new object[] { null }),
                        null);
                }
                else
                {
                    // Every other property is assigned through its setter with the same reference,
                    // so arrays and objects such as LorritraSettings and
                    // SpecialOfferForJackRegions are shared with the source. Setters that raise
                    // PropertyChanged raise it on the clone. InterfaceLanguage is NotClonning, so
                    // its registry and UI work does not run.
                    propertyInfo.SetValue(result, propertyInfo.GetValue(this, null), null);
                }
            }

            return result;
        }

        /// <summary>
        /// Получает кастомную строку свойств для форматирования отправляк ошибок
        /// </summary>
        /// <param name="obj">объект для которого делаем строку</param>
        /// <returns>строка для отправки ошибок</returns>
        public static string GetCrashReportString(object obj)
        {
            // Null yields an empty string rather than an exception.
            if (obj == null)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();

            // Uses the same all-but-Static mask as Clone, applied to the runtime type, so only
            // properties declared on that type are listed. Every listed getter runs, including
            // CMPCInstallDate, which can read the registry.
            foreach (PropertyInfo propertyInfo in obj.GetType().GetProperties(~BindingFlags.Static))
            {
                bool isNeedGet = true;

                object[] attributes = propertyInfo.GetCustomAttributes(false);

                foreach (object k in attributes)
                {
                    // NotSent is the only exclusion; it keeps values such as ComputerID, Hash and
                    // the date strings out of the report.
                    if (k is NotSentAttribute)
                    {
                        isNeedGet = false;
                    }
                }

                if (!isNeedGet)
                {
                    continue;
                }

                object val = propertyInfo.GetValue(obj, null);
                // Convert.ToString turns null into an empty string, and a List<string> is spelled
                // out item by item instead of showing only its type name.
                string value = Convert.ToString(val);
                var tval = val as List<string>;
                if (tval != null)
                {
                    value = string.Format("System.Collections.Generic.List<System.String>({0})", string.Join(", ", tval.ToArray()));
                }

                // Each entry is Name:value followed by a space, e.g. "TotalCleaned:0 ", so the
                // result ends with a trailing space.
                StringBuilder builder = sb.AppendFormat("{0}:{1} ", (object)propertyInfo.Name, (object)value);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Check for updates automatically
        /// </summary>
        /// <param name="on">On/Off</param>
        public void CheckForUpdatesAutomaticallySave(bool on)
        {
            // Saves the file without updating the analytics tracker or the privacy registry value;
            // the argument only decides what is written to the registry below.
            SaveObject(this, PathToSave, true);

            RegistryKey registryKey = null;
            try
            {
                registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\SelbeTo\\" + Constants.CMPCRegistryPath, true);
                if (registryKey != null)
                {
                    // Turning the option on writes the UpdateManager.MyTimeBomb marker. Turning it
                    // off records the current UTC time only when no non-blank value exists, so an
                    // existing value, the marker included, is kept as it is.
                    if (on)
                    {
                        registryKey.SetValue(Constants.REGISTRY_CHECK_FOR_UPDATE_AUTOMATICALLY, UpdateManager.MyTimeBomb);
                    }
                    else
                    {
                        var lastCheckDate = registryKey.GetValue(Constants.REGISTRY_CHECK_FOR_UPDATE_AUTOMATICALLY);
                        if (string.IsNullOrWhiteSpace(lastCheckDate != null ? lastCheckDate.ToString() : string.Empty))
                        {
                            // A DateTime is neither a string nor an int, so RegistryKey.SetValue
                            // stores its ToString() text, in the current culture's format, as a
                            // string value; CheckCheckForUpdatesAutomatically parses it back with
                            // DateTime.TryParse.
                            registryKey.SetValue(Constants.REGISTRY_CHECK_FOR_UPDATE_AUTOMATICALLY, DateTime.UtcNow);
                        }
                    }
                }
                else
                {
                    if (on)
                    {
                        registryKey.SetValue(Constants.REGISTRY_CHECK_FOR_UPDATE_AUTOMATICALLY, UpdateManager.MyTimeBomb);
                    }
                    else
                    {
                        registryKey.SetValue(Constants.REGISTRY_CHECK_FOR_UPDATE_AUTOMATICALLY, DateTime.UtcNow);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                registryKey?.Close();
            }
        }

        public bool CheckCheckForUpdatesAutomatically()
        {
            // Saves the settings file as a side effect before reading the registry.
            SaveObject(this, PathToSave, true);

            RegistryKey registryKey = null;
            try
            {
                registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\SelbeTo\\" + Constants.CMPCRegistryPath, true);
                if (registryKey != null)
                {
                    // Returns true only when the value exists, is not blank, differs from the
                    // MyTimeBomb marker and parses to a time more than 14 days ago. Example: a
                    // time stored 15 days ago makes UtcNow greater than that time plus 14 days, so
                    // the result is true. The marker, a missing key or any exception gives false.
                    var installDate = registryKey.GetValue(Constants.REGISTRY_CHECK_FOR_UPDATE_AUTOMATICALLY);

                    var installDateParsed = installDate != null ? installDate.ToString() : string.Empty;
                    if (!string.IsNullOrWhiteSpace(installDateParsed))
                    {
                        if (installDateParsed != UpdateManager.MyTimeBomb)
                        {
                            // When TryParse fails, date stays DateTime.MinValue, so the 14-day
                            // comparison holds and the method returns true.
                            var dt = DateTime.TryParse(installDateParsed, out var date);
                            if (DateTime.UtcNow > date.AddDays(14))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                registryKey?.Close();
            }

            return false;
        }

        public void CheckForUpdatesAutomaticallyWithoutRemainder()
        {
            SaveObject(this, PathToSave, true);

            RegistryKey registryKey = null;
            try
            {
                registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\SelbeTo\\" + Constants.CMPCRegistryPath, true);
                if (registryKey != null)
                {
                    // Writes the marker regardless of the current value, after which
                    // CheckCheckForUpdatesAutomatically returns false.
                    registryKey.SetValue(Constants.REGISTRY_CHECK_FOR_UPDATE_AUTOMATICALLY, UpdateManager.MyTimeBomb);
                }
                else
                {
                    registryKey.SetValue(Constants.REGISTRY_CHECK_FOR_UPDATE_AUTOMATICALLY, UpdateManager.MyTimeBomb);
                }
            }
            catch
            {
            }
            finally
            {
                registryKey?.Close();
            }
        }
        #endregion Serialize Object

        /// <summary>
        /// Invalidates this instance. Forces singleton reset.
        /// </summary>
        public void Invalidate(bool invalidaetRemoteConfiguration)
        {
            // Only flags the shared instance, which is dropped and reloaded on the next read of
            // Current. It acts on static state whichever instance it is called on.
            lock (_currentLockObj)
            {
                IsInvalidate = true;
                // Clearing the old instance's task means that code still holding that object gets
                // a new fetch from UpdateFromRemoteConfig instead of the finished task.
                if (invalidaetRemoteConfiguration)
                {
                    if (_current != null)
                    {
                        _current.updatingFromRemoteConfigurationTask = null;
                    }
                }
            }
        }

        /// <summary>
        /// Corrects the freshly loaded _current in place and saves it once at the end if anything
        /// changed; _current must be non-null when it runs. hasMoreWork collects every reason to
        /// save across the sections below.
        /// </summary>
        private static void SomeMagicWithValues()
        {
            Program.InternalLog("start SomeMagicWithValues");
            bool hasMoreWork = false;
            // Collects distinct culture names from the current UI culture, the installed UI
            // culture and each installed input language. Example: en-US, en-US, then input
            // languages en-US and de-DE give the list en-US, de-DE.
            StringList deviceCultures = new StringList();

            Program.InternalLog("start CurrentUICulture");
            // current culture
            var currentCultureInfo = TransformCultureToLocaleViewModel(CultureInfo.CurrentUICulture);
            currentCultureInfo.IsSystemLang = true;

            if (!deviceCultures.Contains(CultureInfo.CurrentUICulture.Name))
            {
                deviceCultures.Add(CultureInfo.CurrentUICulture.Name);
            }

            var installedCultureInfo = TransformCultureToLocaleViewModel(CultureInfo.InstalledUICulture);
            installedCultureInfo.IsSystemLang = true;
            if (!deviceCultures.Contains(CultureInfo.InstalledUICulture.Name))
            {
                deviceCultures.Add(CultureInfo.InstalledUICulture.Name);
            }

            foreach (InputLanguage inputLanguage in InputLanguage.InstalledInputLanguages)
            {
                var inputLanguageInfo = TransformCultureToLocaleViewModel(inputLanguage.Culture);
                inputLanguageInfo.IsSystemLang = true;
                if (!deviceCultures.Contains(inputLanguage.Culture.Name))
                {
                    deviceCultures.Add(inputLanguage.Culture.Name);
                }
            }
            #region stuff
            Program.InternalLog("check for system cultures");
            // A missing or empty stored list, or a different count, forces a save. The list is
            // replaced either way, so a change of names with the same count is kept in memory but
            // does not by itself cause a save.
            if (_current.SystemCultures == null || _current.SystemCultures.Count == 0 ||
                _current.SystemCultures.Count != deviceCultures.Count)
            {
                hasMoreWork = true;
            }

            _current.SystemCultures = deviceCultures;
            #endregion stuff

            #region additional checks
            {
                // Проверяем на баг, с отрицательными значениями
                Program.InternalLog("check TotalCleaned");
                // The raw field is tested because the TotalCleaned getter already hides negatives;
                // writing 0 through the setter makes the correction part of the save.
                if (_current.totalCleaned < 0)
                {
                    _current.TotalCleaned = 0;
                    hasMoreWork = true;
                }

                // Levels outside 1 to 4 fall back to 1 and force a save.
                if (_current.AdvancedSecureEraseLevel < 1 ||
                    _current.advancedSecureEraseLevel > 4)
                {
                    _current.AdvancedSecureEraseLevel = 1;
                    hasMoreWork = true;
                }
            }
            #endregion additional checks

            #region installed
            {
                Program.InternalLog("check for install");
                RegistryKey registryKey = null;
                try
                {
                    Program.InternalLog("first OpenSubKey");
                    // The key is opened read-only. A missing key skips this section, and any
                    // exception is logged without stopping the later steps.
                    registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\SelbeTo\\" + Constants.CMPCRegistryPath);
                    if (registryKey != null)
                    {
                        Program.InternalLog("registryKey is not null");
                        object data = registryKey.GetValue("");
                        var str = data == null ? string.Empty : data.ToString();

                        Program.InternalLog("Check for Install Date start");
                        var installDate = registryKey.GetValue(Constants.REGISTRY_VALUE_INSTALL_DATE);
                        var installDateParsed = installDate == null ? string.Empty : installDate.ToString();

                        Program.InternalLog("Check for PrivacyShareSystemInfo start");
                        var privacyShareSystemInfoValue = registryKey.GetValue(Constants.REGISTRY_VALUE_PRIVACY_SHARE_SYSTEM_INFO);
                        var privacyShareSystemInfoFlag = privacyShareSystemInfoValue == null ? string.Empty : privacyShareSystemInfoValue.ToString();
                        // The registry privacy value overrides the file. A match with the true or
                        // false flag constant sets the property and forces a save, even when the
                        // value already matched; any other text keeps the file value.
                        if (string.Equals(privacyShareSystemInfoFlag, Constants.REGISTRY_FLAG_TRUE))
                        {
                            _current.PrivacyShareSystemInfo = true;
                            hasMoreWork = true;
                        }
                        else if (string.Equals(privacyShareSystemInfoFlag, Constants.REGISTRY_FLAG_FALSE))
                        {
                            _current.PrivacyShareSystemInfo = false;
                            hasMoreWork = true;
                        }

                        Program.InternalLog("Check for registryKeyLastTimeFinishedOk start");
                        // A true last-run flag in the registry sets LastTimeFinishedOk and forces
                        // a save; any other value leaves it as loaded.
                        var registryKeyLastTimeFinishedOk = registryKey.GetValue(Constants.LAST_RUN_STATUS_IS_DONE);
                        if (registryKeyLastTimeFinishedOk != null)
                        {
                            if (registryKeyLastTimeFinishedOk.ToString() == Constants.REGISTRY_FLAG_TRUE)
                            {
                                _current.LastTimeFinishedOk = true;
                                hasMoreWork = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Program.InternalLog("Install and PrivacyShareSystemInfo and registryKeyLastTimeFinishedOk failure" +
                                                            ex.ToString());
                }
                finally
                {
                    registryKey?.Close();
                }
            }
            #endregion installed

            #region calculate recycle advanced size
            {
                Program.InternalLog("calculate AdvancedRecycleMonitorSize start");
                // Snaps the stored size to the nearest slider step. Example: 50 MiB (52428800) is
                // equally far from 0 and 100 MiB, so it snaps to index 0, the size becomes 0 and
                // the block below applies. The snap itself does not set hasMoreWork.
                _current.AdvancedRecycleMonitorSize =
                    SliderSteps[FindClosestValueSliderIndex(_current.AdvancedRecycleMonitorSize)];

                // A zero size turns the recycle monitor off and sets the size to SliderSteps[4], 2
                // GiB; this also does not force a save on its own.
                if (_current.advancedRecycleMonitorSize == 0)
                {
                    // if zero - reset settings
                    _current.IsRecycleBinMonitorEnable = false;
                    _current.AdvancedRecycleMonitorSize = UserSettings.SliderSteps[4];
                }

                Program.InternalLog("calculate AdvancedRecycleMonitorSize end");
            }
            #endregion calculate recycle advanced size

            #region check version
            {
                Program.InternalLog("!- check version section");
                Version ourVersion = Assembly.GetExecutingAssembly().GetName().Version;
                Program.InternalLog("check version section. Our version " + ourVersion.ToString());
                bool saveSettings = false;
                try
                {
                    Program.InternalLog("version parse section");
                    // new Version throws on a null or malformed string, as with a freshly written
                    // default file that has no Version, and the catch then stamps the current
                    // version.
                    Version settingsVersion = new Version(_current.Version);

                    // For settings written by a newer build, logging is turned off, the
                    // can't-downgrade message is shown and HasFailture is set. The method then
                    // returns before saving, so corrections gathered above are not written.
                    if (settingsVersion > ourVersion)
                    {
                        global::Common.Logger.DontDoLogging = true;
                        MessageManager.ShowMessage(MessageTypes.CantDowngrade);
                        _current.HasFailture = true;
                        return;
                    }

                    // After an upgrade the version is stamped and RestoreRemoteConfiguration is
                    // set. The Current getter starts the remote update only after this method
                    // returns, so the fallback chain in UpdateFromRemoteConfig is active for that
                    // first check.
                    if (settingsVersion < ourVersion)
                    {
                        saveSettings = true;
                        _current.RestoreRemoteConfiguration = true;
                    }

                    Program.InternalLog("end version parse");
                }
                catch
                {
                    Program.InternalLog("version parse failure");
                    // An unreadable version is stamped like an upgrade, but
                    // RestoreRemoteConfiguration is not set on this path.
                    saveSettings = true;
                }

                Program.InternalLog("check version if we replace settings");
                if (saveSettings)
                {
                    Program.InternalLog("save settings");

                    // Stores the executing assembly version as Major.Minor.Build.Revision text;
                    // LastUpdatedDate records when that stamp was written.
                    _current.Version = $"{ourVersion.Major}.{ourVersion.Minor}.{ourVersion.Build}.{ourVersion.Revision}";
                    _current.LastUpdatedDate = DateTime.Now;

                    hasMoreWork = true;

                    Program.InternalLog("end save settings");
                }
            }
            #endregion check version

            Program.InternalLog("hasMoreWork " + hasMoreWork);
            if (hasMoreWork)
            {
                // One save covers all corrections; Save also rewrites the privacy registry value
                // from the possibly corrected property.
                _current.Save(true);
            }

            Program.InternalLog("end SomeMagicWithValues");
        }

        /// <summary>
        /// Climbs the parent chain until the next parent is the invariant culture, which yields the
        /// neutral culture. Example: de-DE has parent de, whose parent is invariant, so the view
        /// model's Name is de.
        /// </summary>
        private static LocaleViewModel TransformCultureToLocaleViewModel(CultureInfo cultureInfo, bool isChecked = true)
        {
            var innerCultureInfo = cultureInfo;
            while (innerCultureInfo.Parent != CultureInfo.InvariantCulture)
            {
                innerCultureInfo = innerCultureInfo.Parent;
            }

            return new LocaleViewModel()
            {
                Name = innerCultureInfo.Name,
                DisplayName = innerCultureInfo.DisplayName,
                IsChecked = isChecked
            };
        }

        private void RaisePropertyChanged(string propName)
        {
            // get a copy of the handler
            var handler = this.PropertyChanged;

            // if not null...
            if (handler != null)
            {
                // invoke the event
                handler(this, new PropertyChangedEventArgs(propName));
            }
        }

        #region  static "~
        public static DateTime? CMPInstallDate
        {
            get
            {
                // Reads the registry only while the cache is null. Once a parsable date is found
                // it is kept for the process, and the setter replaces the cache without writing to
                // the registry.
                if (cmpInstallDate == null)
                {
                    RegistryKey registryKey = null;
                    try
                    {
                        registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\SelbeTo\\" + Constants.CMPCRegistryPath);
                        var installDateValue = registryKey.GetValue(Constants.REGISTRY_VALUE_INSTALL_DATE);
                        var installDateParsed = Convert.ToString(installDateValue);
                        if (!string.IsNullOrEmpty(installDateParsed))
                        {
                            DateTime installDate;
                            // DateTime.TryParse uses the current culture, so the stored text
                            // parses only in a format that culture accepts. Any exception while
                            // reading leaves the cache null.
                            if (DateTime.TryParse(installDateParsed, out installDate))
                            {
                                cmpInstallDate = installDate;
                            }
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        registryKey?.Close();
                    }
                }

                return cmpInstallDate;
            }

            set
            {
                cmpInstallDate = value;
            }
        }

        /// <summary>
        /// Instance view of the static install date. Its attributes keep it out of the XML and out
        /// of clones, but the crash report still includes it.
        /// </summary>
        [NotClonning]
        [XmlIgnore]
        public DateTime? CMPCInstallDate
        {
            get
            {
                return CMPInstallDate;
            }
        }

        public static TimeSpan? CMPTimeDelta
        {
            get
            {
                // Not cached: every get reads the registry and returns null when the value is
                // missing, blank, unparsable or unreadable.
                TimeSpan? result = null;
                RegistryKey registryKey = null;
                try
                {
                    registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\SelbeTo\\" + Constants.CMPCRegistryPath);
                    var installDateValue = registryKey.GetValue(Constants.REGISTRY_VALUE_TIME_DELTA);
                    var installDateParsed = Convert.ToString(installDateValue);
                    if (!string.IsNullOrEmpty(installDateParsed))
                    {
                        double seconds;
                        // Parsed with the invariant culture to match the setter; e.g. the text
                        // 90.5 gives 1 minute 30.5 seconds.
                        if (double.TryParse(installDateParsed, NumberStyles.Any, CultureInfo.InvariantCulture, out seconds))
                        {
                            result = TimeSpan.FromSeconds(seconds);
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    registryKey?.Close();
                }

                return result;
            }

            set
            {
                RegistryKey registryKey = null;
                try
                {
                    registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\SelbeTo\\" + Constants.CMPCRegistryPath, true);
                    // Written as invariant-culture seconds, e.g. TimeSpan.FromMinutes(1.5) is
                    // stored as 90. Null writes an empty string, which the getter reads back as
                    // null. Failures are swallowed.
                    string str = value.HasValue ? value.Value.TotalSeconds.ToString(CultureInfo.InvariantCulture) : string.Empty;
                    registryKey.SetValue(Constants.REGISTRY_VALUE_TIME_DELTA, str);
                }
                catch
                {
                }
                finally
                {
                    registryKey?.Close();
                }
            }
        }

        #endregion

        #region Alvario.Data.Utilities.IXmlParser
        /// <summary>
        /// Explicit bridge between the two LoadSettings enums. Enum casts convert by numeric value,
        /// so both enums must keep matching underlying numbers for a value to survive the
        /// conversion.
        /// </summary>
        Alvario.Data.Utilities.LoadSettings Alvario.Data.Utilities.IXmlParser.LoadSettings
        {
            get
            {
                return (Alvario.Data.Utilities.LoadSettings)base.LoadSettings;
            }

            set
            {
                base.LoadSettings = (global::Common.LoadSettings)value;
            }
        }
        #endregion Alvario.Data.Utilities.IXmlParser

        #region global::Common.ISettingsController
        /// <summary>
        /// The identity kept when no drive serial can be read: the saved probe id.
        /// </summary>
        [XmlIgnore]
        [NotClonning]
        [NotSent]
        public string VolumeSerialNumber => this.ProbeId;

        /// <summary>
        /// Persisted with the settings and exposed again through VolumeSerialNumber.
        /// </summary>
        public string ProbeId { get; set; }

        public bool InvalidNBR { get; set; }
        #endregion global::Common.ISettingsController

        #region enormous list of properies

        /// <summary>
        ///  AdvancedRecycleMonitorSize = yes
        /// </summary>
        public long AdvancedRecycleMonitorSize
        {
            get
            {
                return this.advancedRecycleMonitorSize;
            }

            set
            {
                // Raises PropertyChanged on every assignment, even with the same size, unlike most
                // setters below, which raise only on change. No range check runs here; values are
                // snapped to SliderSteps at load.
                this.advancedRecycleMonitorSize = value;
                this.RaisePropertyChanged("AdvancedRecycleMonitorSize");
            }
        }

        /// <summary>
        ///  IsRecycleBinMonitorEnable = yes
        /// </summary>
        public bool IsRecycleBinMonitorEnable
        {
            get
            {
                return this.isRecycleBinMonitorEnable;
            }

            set
            {
                // Raises PropertyChanged on every assignment, changed or not.
                this.isRecycleBinMonitorEnable = value;
                this.RaisePropertyChanged("IsRecycleBinMonitorEnable");
            }
        }

        /// <summary>
        ///  AdvancedSecureEraseLevel - yes
        /// </summary>
        public int AdvancedSecureEraseLevel
        {
            get
            {
                return this.advancedSecureEraseLevel;
            }

            set
            {
                // Raises only on a real change; the 1 to 4 range is enforced only when
                // SomeMagicWithValues runs at load.
                if (this.advancedSecureEraseLevel != value)
                {
                    this.advancedSecureEraseLevel = value;
                    this.RaisePropertyChanged("AdvancedSecureEraseLevel");
                }
            }
        }

        /// <summary>
        /// AutomaticCleanSystemJunk — yes
        /// </summary>
        public bool AutomaticCleanSystemJunk { get; set; }

        /// <summary>
        ///  CleanStatistics — yes
        /// </summary>
        [XmlArray(ElementName = "CleanStatistic")]
        [ImlementsCustomClonning]
        [NotClonning]
        public CleanerStatisticList CleanStatistics
        {
            get
            {
                return this.cleanStatistics;
            }

            set
            {
                // A reference comparison, and no PropertyChanged is raised. The attributes name
                // its XML element CleanStatistic and keep it out of Clone, so a new clone leaves
                // it null.
                if (this.cleanStatistics != value)
                {
                    this.cleanStatistics = value;
                }
            }
        }

        /// <summary>
        /// ComputerID — no-nc-ns
        /// </summary>
        [NotSent]
        public string ComputerID { get; set; }

        /// <summary>
        ///  countOfProgramRun — yes
        /// </summary>
        public int CountOfProgramRun { get; set; }

        /// <summary>
        ///  DbVersion — yes
        /// </summary>
        public string DbVersion
        {
            get
            {
                return this.dbVersion;
            }

            set
            {
                // Raises PropertyChanged only when the version string changes;
                // PostLoadSomeMagicWithValues writes it from the scanner base.
                if (this.dbVersion != value)
                {
                    this.dbVersion = value;
                    this.RaisePropertyChanged("DbVersion");
                }
            }
        }

        /// <summary>
        ///  EnableSecureEraseDropAgent — yes
        /// </summary>
        public bool EnableSecureEraseDropAgent
        {
            get
            {
                return this.enableSecureEraseDropAgent;
            }

            set
            {
                this.enableSecureEraseDropAgent = value;
                this.RaisePropertyChanged("EnableSecureEraseDropAgent");
            }
        }

        /// <summary>
        ///  EnableSounds — yes
        /// </summary>
        public bool EnableSounds { get; set; }

        /// <summary>
        ///  Hash — no-nc-ns
        /// </summary>
        [NotSent]
        public string Hash { get; set; }

        /// <summary>
        ///  InterfaceLanguage — nc-yes
        /// </summary>
        [NotClonning]
        public string InterfaceLanguage
        {
            get
            {
                return this.interfaceLanguage;
            }

            set
            {
                // Everything below runs only when the requested value differs from the stored one;
                // assigning the same name again does nothing.
                if (this.interfaceLanguage != value)
                {
                    this.interfaceLanguage = value;

                    // The check uses a path relative to the process working directory. A name with
                    // no Languages\<name>.xml file there is replaced by en-US; for example,
                    // setting ja-JP without Languages\ja-JP.xml stores en-US.
                    if (!File.Exists("Languages\\" + value + ".xml"))
                    {
                        this.interfaceLanguage = "en-US";
                    }

                    Program.InternalLog("InterfaceLanguage " + this.interfaceLanguage);
                    RegistryKey registryKey1 = null;
                    try
                    {
                        // When this writable machine-level key opens, the language goes to the
                        // localization, analytics and translation managers and the UI is
                        // refreshed. When the key is absent, that block is skipped but the
                        // language file below is still switched. An exception, which OpenSubKey
                        // throws when write access is denied, skips everything up to the finally,
                        // including the language file switch.
                        registryKey1 = Registry.LocalMachine.OpenSubKey("SOFTWARE\\SelbeTo\\CleanMyPC", true);
                        if (registryKey1 != null)
                        {
                            DevMateCmpc.Current.SetLocalization(this.interfaceLanguage);
                            AnalyticsConverter.Current.SetLanguage(this.interfaceLanguage);
                            TranslationManager.Instance.CurrentLanguage = new CultureInfo(this.interfaceLanguage);
                            ActivationApp.RefreshUI();

                            Program.InternalLog("interfaceLanguageRegistryKey replace: " + this.interfaceLanguage);
                            // Only the eleven listed cultures update InstalledLocaleName; any
                            // other language leaves the previous registry value in place.
                            switch (this.interfaceLanguage)
                            {
                                case "en-US":
                                    registryKey1.SetValue("InstalledLocaleName", "English");
                                    break;

                                case "de-DE":
                                    registryKey1.SetValue("InstalledLocaleName", "German");
                                    break;

                                case "fr-FR":
                                    registryKey1.SetValue("InstalledLocaleName", "French");
                                    break;

                                case "es-ES":
                                    registryKey1.SetValue("InstalledLocaleName", "Spanish");
                                    break;

                                case "nl-NL":
                                    registryKey1.SetValue("InstalledLocaleName", "Dutch");
                                    break;

                                case "pt-BR":
                                    registryKey1.SetValue("InstalledLocaleName", "BrazilianPortugues");
                                    break;

                                case "it-IT":
                                    registryKey1.SetValue("InstalledLocaleName", "Italian");
                                    break;

                                case "sv-SE":
                                    registryKey1.SetValue("InstalledLocaleName", "Swedish");
                                    break;

                                case "no-NO":
                                    registryKey1.SetValue("InstalledLocaleName", "Norwegian");
                                    break;

                                case "da-DK":
                                    registryKey1.SetValue("InstalledLocaleName", "Danish");
                                    break;

                                case "fi-FI":
                                    registryKey1.SetValue("InstalledLocaleName", "Finnish");
                                    break;
                            }
                        }

                        Program.InternalLog("Update language resource: " + this.interfaceLanguage);
                        if (LanguageManager.Current != null)
                        {
                            LanguageManager.Current.ChangeLanguage(this.interfaceLanguage + ".xml");
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        if (registryKey1 != null)
                        {
                            registryKey1.Close();
                        }
                    }

                    Program.InternalLog("Raise language update event " + this.interfaceLanguage);
                    // The language event and PropertyChanged are raised after any change, whether
                    // or not the registry and managers were updated.
                    LanguageManager.Current?.RaiseLanguageEvent();
                    this.RaisePropertyChanged("InterfaceLanguage");
                }
            }
        }

        /// <summary>
        /// LanguageSettings — nc-yes
        /// </summary>
        [ImlementsCustomClonning]
        [XmlArray(ElementName = "Languages")]
        public LanguageList LanguageSettings
        {
            get
            {
                return this.languageSettings;
            }

            set
            {
                // Custom-cloned: Clone copies it through the list type's own Clone method instead
                // of sharing the reference.
                if (this.languageSettings != value)
                {
                    this.languageSettings = value;
                    this.RaisePropertyChanged("LanguageSettings");
                }
            }
        }

        /// <summary>
        ///  LastScanDate — nc-ns
        /// </summary>
        [XmlIgnore]
        public DateTime LastScanDate
        {
            get
            {
                return this.lastScanDate;
            }

            set
            {
                if (this.lastScanDate != value)
                {
                    this.lastScanDate = value;
                    this.RaisePropertyChanged("LastScanDate");
                }
            }
        }

        /// <summary>
        /// Сеттер и гетер к строковой LastScanDate
        /// </summary>
        [NotSent]
        [NotClonning]
        public string LastScanDateString
        {
            get
            {
                // LastScanDate is XmlIgnore, so this text property, formatted with
                // Constants.DATE_TIME_FORMAT, carries the date into the XML. The setter parses
                // with DateTime.Parse in the current culture and throws FormatException on text it
                // cannot parse.
                return this.LastScanDate.ToString(Constants.DATE_TIME_FORMAT);
            }

            set
            {
                this.LastScanDate = DateTime.Parse(value);
            }
        }

        /// <summary>
        ///  LastTimeCleaned - yes
        /// </summary>
        public long LastTimeCleaned
        {
            get
            {
                return this.lastTimeCleaned;
            }

            set
            {
                if (this.lastTimeCleaned != value)
                {
                    this.lastTimeCleaned = value;
                    this.RaisePropertyChanged("LastTimeCleaned");
                }
            }
        }

        /// <summary>
        ///  LastTimeCleanedMyComputerDate - yes
        /// </summary>
        public DateTime LastTimeCleanedMyComputerDate { get; set; }

        /// <summary>
        ///  LastTimeTerminationAlertWasShownDate — yes
        /// </summary>
        public DateTime? LastTimeTerminationAlertWasShownDate { get; set; }

        /// <summary>
        ///  LastTimeFinishedOk — yes
        /// </summary>
        public bool LastTimeFinishedOk
        {
            get
            {
                return this.lastTimeFinishedOk;
            }

            set
            {
                if (this.lastTimeFinishedOk != value)
                {
                    this.lastTimeFinishedOk = value;
                    this.RaisePropertyChanged("LastTimeFinishedOk");
                }
            }
        }

        /// <summary>
        /// LastTimeFinished — yes
        /// </summary>
        public DateTime LastTimeFinished { get; set; }

        /// <summary>
        ///  LastTimeScanned — yes
        /// </summary>
        [ImlementsCustomClonning]
        [XmlArray(ElementName = "LastTimeScanned")]
        [NotClonning]
        [NotSent]
        public ScanStatisticList LastTimeScanned
        {
            get
            {
                return this.lastTimeScanned;
            }

            set
            {
                if (this.lastTimeScanned != value)
                {
                    this.lastTimeScanned = value;
                }
            }
        }

        /// <summary>
        /// Get\Set LastUninstallerSuggestionDate
        /// </summary>
        public DateTime LastUninstallerSuggestionDate
        {
            get
            {
                return this.lastUninstallerSuggestionDate;
            }

            set
            {
                if (this.lastUninstallerSuggestionDate != value)
                {
                    this.lastUninstallerSuggestionDate = value;
                    this.RaisePropertyChanged("LastUninstallerSuggestionDate");
                }
            }
        }

        /// <summary>
        /// Get\Set LastReSubscribeSuggestionDate
        /// </summary>
        public DateTime? LastResubscriptionShownDate
        {
            get
            {
                return this.lastResubscriptionShownDate;
            }

            set
            {
                // A nullable comparison: a change from null to a date, from a date to null or
                // between two dates raises PropertyChanged.
                if (this.lastResubscriptionShownDate != value)
                {
                    this.lastResubscriptionShownDate = value;
                    this.RaisePropertyChanged("LastResubscriptionShownDate");
                }
            }
        }

        /// <summary>
        ///  lastUpdatedDate — nc-ns
        /// </summary>
        [XmlIgnore]
        public DateTime LastUpdatedDate
        {
            get
            {
                return this.lastUpdatedDate;
            }

            set
            {
                if (this.lastUpdatedDate != value)
                {
                    this.lastUpdatedDate = value;
                    this.RaisePropertyChanged("LastUpdatedDate");
                }
            }
        }

        /// <summary>
        /// Сеттер и гетер к строковой lastUpdatedDate
        /// </summary>
        [NotClonning]
        [NotSent]
        public string LastUpdatedDateString
        {
            get
            {
                // Carries the XmlIgnore LastUpdatedDate into the XML as text; parsing follows the
                // same DateTime.Parse rules as LastScanDateString.
                return this.LastUpdatedDate.ToString(Constants.DATE_TIME_FORMAT);
            }

            set
            {
                this.LastUpdatedDate = DateTime.Parse(value);
            }
        }

        /// <summary>
        ///  PrivacyCheckForUpdatesAutomatically — yes
        /// </summary>
        public bool PrivacyCheckForUpdatesAutomatically { get; set; }

        /// <summary>
        ///  privacyLastCheckDate — nc-ns
        /// </summary>
        [XmlIgnore]
        public DateTime PrivacyLastCheckDate
        {
            get
            {
                return this.privacyLastCheckDate;
            }

            set
            {
                if (this.privacyLastCheckDate != value)
                {
                    this.privacyLastCheckDate = value;
                    this.RaisePropertyChanged("PrivacyLastCheckDate");
                }
            }
        }

        /// <summary>
        /// Сеттер и гетер к строковой privacyLastCheckDate
        /// </summary>
        [NotClonning]
        [NotSent]
        public string PrivacyLastCheckDateString
        {
            get
            {
                return this.PrivacyLastCheckDate.ToString(Constants.DATE_TIME_FORMAT);
            }

            set
            {
                // Raises PrivacyLastCheckDate a second time when the parsed date differs from the
                // stored one, and once even when it does not.
                this.PrivacyLastCheckDate = DateTime.Parse(value);
                this.RaisePropertyChanged("PrivacyLastCheckDate");
            }
        }

        /// <summary>
        ///  PrivacyShareSystemInfo — yes
        /// </summary>
        public bool PrivacyShareSystemInfo { get; set; }

        /// <summary>
        ///  ProgramName — yes
        /// </summary>
        public string ProgramName { get; set; }

        /// <summary>
        ///  RegistryCleanedCount — yes
        /// </summary>
        public long RegistryCleanedCount
        {
            get
            {
                return this.registryCleanedCount;
            }

            set
            {
                if (this.registryCleanedCount != value)
                {
                    this.registryCleanedCount = value;
                    this.RaisePropertyChanged("RegistryCleanedCount");
                }
            }
        }

        /// <summary>
        ///  registryLastScanDate — nc-ns
        /// </summary>
        [XmlIgnore]
        public DateTime RegistryLastScanDate
        {
            get
            {
                return this.registryLastScanDate;
            }

            set
            {
                if (this.registryLastScanDate != value)
                {
                    this.registryLastScanDate = value;
                    this.RaisePropertyChanged("RegistryLastScanDate");
                }
            }
        }

        /// <summary>
        /// Сеттер и гетер к строковой registryLastScanDate
        /// </summary>
        [NotSent]
        [NotClonning]
        public string RegistryLastScanDateString
        {
            get
            {
                return this.RegistryLastScanDate.ToString(Constants.DATE_TIME_FORMAT);
            }

            set
            {
                this.RegistryLastScanDate = DateTime.Parse(value);
            }
        }

        /// <summary>
        ///  registryLastTimeCleaned — yes
        /// </summary>
        public long RegistryLastTimeCleaned
        {
            get
            {
                return this.registryLastTimeCleaned;
            }

            set
            {
                if (this.registryLastTimeCleaned != value)
                {
                    this.registryLastTimeCleaned = value;
                    this.RaisePropertyChanged("RegistryLastTimeCleaned");
                }
            }
        }

        /// <summary>
        ///  registryTotalCleaned — yes
        /// </summary>
        public long RegistryTotalCleaned
        {
            get
            {
                return this.registryTotalCleaned;
            }

            set
            {
                if (this.registryTotalCleaned != value)
                {
                    this.registryTotalCleaned = value;
                    this.RaisePropertyChanged("RegistryTotalCleaned");
                }
            }
        }

        /// <summary>
        ///  ScanStatistics — yes
        /// </summary>
        [ImlementsCustomClonning]
        [NotClonning]
        [XmlArray(ElementName = "ScanStatistic")]
        public CleanerStatisticList ScanStatistics
        {
            get
            {
                return this.scanStatistics;
            }

            set
            {
                if (this.scanStatistics != value)
                {
                    this.scanStatistics = value;
                }
            }
        }

        /// <summary>
        ///  LastTimeScannedSize — yes. НЕ ИСПОЛЬЗОВАТЬ — архитектурное решение, чтобы не сломать десериализацию старых конфигов
        /// </summary>
        public long LastTimeScannedSize { get; set; }

        /// <summary>
        ///  ShowMessageForIgnoreList — yes
        /// </summary>
        public bool ShowMessageForIgnoreList { get; set; }

        /// <summary>
        /// Get/Set system cultures
        /// </summary>
        [ImlementsCustomClonning]
        [XmlArray(ElementName = "SystemCultures")]
        public StringList SystemCultures
        {
            get
            {
                return this.systemCultures;
            }

            set
            {
                // Replaced wholesale on each load by SomeMagicWithValues, and custom-cloned
                // through the list type's Clone.
                if (this.systemCultures != value)
                {
                    this.systemCultures = value;
                    this.RaisePropertyChanged("SystemCultures");
                }
            }
        }

        /// <summary>
        ///  TotalCleaned — yes
        /// </summary>
        public long TotalCleaned
        {
            get
            {
                // The getter itself resets a negative value to 0 in the field without raising
                // PropertyChanged; e.g. a stored -5 reads as 0 and stays 0.
                if (this.totalCleaned < 0)
                {
                    return this.totalCleaned = 0;
                }
                else
                {
                    return this.totalCleaned;
                }
            }

            set
            {
                // The setter accepts negatives; only reads and the load-time check in
                // SomeMagicWithValues correct them.
                if (this.totalCleaned != value)
                {
                    this.totalCleaned = value;
                    this.RaisePropertyChanged("TotalCleaned");
                }
            }
        }

        /// <summary>
        ///  Version - yes
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// BlackFriday
        /// </summary>
        public bool IsShownReminderChristmasSale2017 { get; set; }

        /// <summary>
        /// BlackFriday
        /// </summary>
        public bool RegularDiscountNotificationShown { get; set; }

        /// <summary>
        /// SSCMPC2018
        /// </summary>
        public bool IsFirstChristmasNotification2018 { get; set; }

        /// <summary>
        /// SSCMPC2018
        /// </summary>
        public bool IsSecondChristmasNotification2018 { get; set; }

        /// <summary>
        /// Black Friday
        /// </summary>
        public DateTime? JackUpdateReceivedDate { get; set; }

        /// <summary>
        /// Lorritra
        /// </summary>
        public DateTime? LorritraUpdateReceivedDate { get; set; }

        /// <summary>
        /// Black Friday
        /// </summary>
        public bool IsSpecialOfferBanerForJackWasClosed { get; set; }

        /// <summary>
        /// Mothers day baner
        /// </summary>
        public bool IsMothersDayBannerWasClosed { get; set; }

        public bool IsZenmeLioAnniversaryCampaignWasShown { get; set; }

        /// <summary>
        /// Collection with popups that can be closed with close button; with their view status
        /// </summary>
        [NotClonning]
        [ImlementsCustomClonning]
        [XmlElement("CloseablePromosClosedStatus")]
        public XmlSerializableDictionary<string, bool> CloseablePromosClosedStatus { get; set; }

        /// <summary>
        /// Check if Multi Uninstaller was used fully at once
        /// </summary>
        public bool MultiUninstallerWasFullyUsedAtOnce { get; set; }

        /// <summary>
        /// OnboardingFinishedSuccessfully
        /// </summary>
        public bool OnboardingFinishedSuccessfully { get; set; }

        /// <summary>
        /// OnboardingEmailWasSent
        /// </summary>
        public bool OnboardingEmailWasSent { get; set; }

        /// <summary>
        /// OnboardingUserEmail
        /// </summary>
        public string OnboardingUserEmail { get; set; }

        /// <summary>
        /// ShouldHideBadgeForHelp
        /// </summary>
        public bool ShouldHideBadgeForHelp { get; set; }

        /// <summary>
        /// Storing results of AB test groups
        /// </summary>
        [NotClonning]
        [ImlementsCustomClonning]
        [XmlElement("InAppABTestValues")]
        public XmlSerializableDictionary<InAppAbTestType, InAppAbTestVariant> InAppAbTestValues { get; set; }

        /// <summary>
        /// Get variant for in app AB test
        /// </summary>
        /// <param name="testType">Test type</param>
        /// <returns>Test variant</returns>
        public InAppAbTestVariant GetVariantForTest(InAppAbTestType testType)
        {
            // Lazily creates the dictionary, so a file without InAppABTestValues still works.
            if (this.InAppAbTestValues == null)
            {
                this.InAppAbTestValues = new XmlSerializableDictionary<InAppAbTestType, InAppAbTestVariant>();
            }

            if (this.InAppAbTestValues.ContainsKey(testType))
            {
                return this.InAppAbTestValues[testType];
            }

            // The first request for a test type draws a variant from InAppAbTestGenerator and
            // remembers it, so later calls return the same variant. The method does not save, so
            // the choice persists across runs only after a later Save.
            var results = InAppAbTestGenerator.ProvideVariantForTest(testType);
            this.InAppAbTestValues[testType] = results;

            return results;
        }
        #endregion enormous list of properies
    }
}
