/*
 * Finds and removes Internet Explorer and Edge-package privacy data for the privacy finder
 * framework. The constructor reads the browser's install state from the system uninstall list and
 * registers folder patterns for each data type in _locationPatterns. The base class scans those
 * patterns when FindPrivacyInfo calls down to it. Before that scan, FindPrivacyInfo reuses or
 * creates an Authorization record and a History record and attaches executable paths that wrap
 * three static cleaners: the Protected Storage wipe, the COM history clear and, on Windows 10 or
 * later, an external jump-list tool. The Protected Storage cleaner runs under a static lock, each
 * cleaner swallows its own failures, and AllowPrivacySearch allows a new search of a type only
 * once a minute has passed since its last clean.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using Microsoft.Win32;
using Common.Interop;
using Common.Logging;
using Common.Helpers.UninstallList;
using SearchHelper.PrivacyFinder.COM;
using SearchHelper.PrivacyFinder.PrivacyPath;
using SearchHelper.ExtensionModule.Finders;

namespace SearchHelper.PrivacyFinder.Finders
{
    /// <summary>
    /// Поиск личной информации в MS Internet Explorer
    /// </summary>
    public class IePrivacyInfoFinder : PrivacyInfoFinderBase
    {

        /// <summary>
        /// Built once in the constructor and returned unchanged by GetHolderProgram; it carries the
        /// process name iexplore and the install location found at construction.
        /// </summary>
        private readonly ExtensionHolder _extensionHolder;
        /// <summary>
        /// Static, so all instances share it; it serves both as the display name and as a folder
        /// segment, as in Microsoft\Internet Explorer\Cookies.
        /// </summary>
        private static string applicationName = "Internet Explorer";
        /// <summary>
        /// Compared case-insensitively with each Protected Storage subtype's display name to pick
        /// the subtype whose items are deleted.
        /// </summary>
        private const string InternetExplorerSubTypeDisplayName = "Internet Explorer";

        #region Стандартные реализации

        public IePrivacyInfoFinder()
        {
            // MachineAndUsers scope looks at both machine-wide and per-user uninstall entries; the
            // result feeds IsInstalled, VersionBrowser and the holder's install location.
            var browserInfo = Common.Helpers.UninstallList.SystemUninstallListHelper.GetBrowserInfo(BrowserName.InternetExplorer, UninstallListScopeType.MachineAndUsers);
            this.IsInstalled = browserInfo.IsInstalled;
            this.VersionBrowser = browserInfo.Version;
            _extensionHolder = new ExtensionHolder { Name = applicationName, ProcessName = "iexplore", InstallLocation = browserInfo.InstallLocation };

            // Each pattern is a folder walked recursively; History covers the IE history folder
            // plus the Edge package WebCache, listed under both roaming and local AppData.
            _locationPatterns.Add(PrivacyInfoType.History, new InfoPath[]
                {
                    new InfoPath(InfoPathType.FileRecursive, Environment.GetFolderPath(Environment.SpecialFolder.History)),// история
                    new InfoPath(InfoPathType.FileRecursive, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Packages","Microsoft.MicrosoftEdge_8wekyb3d8bbwe","AC","WebCache")),
                    new InfoPath(InfoPathType.FileRecursive, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Packages","Microsoft.MicrosoftEdge_8wekyb3d8bbwe","AC","WebCache"))
                });

            // The same relative folders are listed under both roaming and local AppData, so both
            // roots are covered for each cache location.
            _locationPatterns.Add(PrivacyInfoType.Cache, new InfoPath[]
                {
                    new InfoPath(InfoPathType.FileRecursive, Environment.GetFolderPath(Environment.SpecialFolder.InternetCache)), // кэш
                    new InfoPath(InfoPathType.FileRecursive, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Microsoft","Windows" ,"Temporary Internet Files")), //кэш
                    new InfoPath(InfoPathType.FileRecursive,Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft","Windows" ,"Temporary Internet Files")),
                    new InfoPath(InfoPathType.FileRecursive,Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Microsoft","Windows" ,"IECompatCache")),
                    new InfoPath(InfoPathType.FileRecursive,Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft","Windows" ,"Caches")),
                    new InfoPath(InfoPathType.FileRecursive,Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Microsoft","Windows" ,"Caches")),
                    new InfoPath(InfoPathType.FileRecursive,Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft","Windows" ,"IECompatCache")), 
                    new InfoPath(InfoPathType.FileRecursive,Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Packages","Microsoft.MicrosoftEdge_8wekyb3d8bbwe","AC","Cache")),
                    new InfoPath(InfoPathType.FileRecursive,Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Packages","Microsoft.MicrosoftEdge_8wekyb3d8bbwe","AC","Cache")),
                    new InfoPath(InfoPathType.FileRecursive,Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft","Windows","Feeds Cache")),
                    new InfoPath(InfoPathType.FileRecursive,Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Microsoft","Windows","Feeds Cache")),
                });

            // The LocalLow entry is built from the parent of the roaming AppData folder: for
            // ...\AppData\Roaming, GetDirectoryName yields ...\AppData, giving
            // ...\AppData\LocalLow\Microsoft\Internet Explorer\Cookies.
            _locationPatterns.Add(PrivacyInfoType.Cookies, new InfoPath[]
                {
                    new InfoPath(InfoPathType.FileRecursive, Environment.GetFolderPath(Environment.SpecialFolder.Cookies)),
                    new InfoPath(InfoPathType.FileRecursive, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Microsoft",applicationName,"Cookies")), // cookies
                    new InfoPath(InfoPathType.FileRecursive, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft",applicationName,"Cookies")), // cookies
                    new InfoPath(InfoPathType.FileRecursive, Path.Combine(Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)), "LocalLow" ,"Microsoft",applicationName,"Cookies")), // cookies
                    new InfoPath(InfoPathType.FileRecursive, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Packages","Microsoft.MicrosoftEdge_8wekyb3d8bbwe","AC","MicrosoftEdge" ,"Cookies")), // cookies edge
                    new InfoPath(InfoPathType.FileRecursive, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Packages","Microsoft.MicrosoftEdge_8wekyb3d8bbwe","AC","MicrosoftEdge" ,"Cookies")), // cookies edge
                    new InfoPath(InfoPathType.FileRecursive, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Microsoft","Windows" , "Cookies")), // cookies
                    new InfoPath(InfoPathType.FileRecursive, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft","Windows" , "Cookies")) // cookies
                });

           
            // Session data is the Recovery folder, listed under both AppData roots.
            _locationPatterns.Add(PrivacyInfoType.Session, new InfoPath[]
                {
                    
                    new InfoPath(InfoPathType.FileRecursive, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Microsoft", applicationName, "Recovery")), // сессии
                    new InfoPath(InfoPathType.FileRecursive, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", applicationName, "Recovery")) // сессии
                });
            
        }
        /// <summary>
        /// Static, so every instance shares one lock; CleanOldIePrivacyData holds it for its whole
        /// enumeration and deletion pass, so no two finders walk Protected Storage at the same
        /// time.
        /// </summary>
        private static readonly object PrivacyDataSyncObj = new object(); 
       
      
        /// <summary>
        /// Returns the shared static name, not a per-instance value.
        /// </summary>
        public override string Name
        {
            get
            {
                return applicationName;
            }
        }
        #endregion  // Стандартные реализации

        
        /// <summary>
        /// Prepares the two records that carry executable cleaners before the base scan runs. The
        /// Delete flags are read from existing records first and written back at the end, so this
        /// order matters.
        /// </summary>
        public override void FindPrivacyInfo(CancellationToken cancellationToken, PrivacyInfoType[] types)
        {

            PrivacyInfoRecord delInfo = null;
            PrivacyInfoRecord historyAutocompleteInfo = null;
            
            // The previous selections are saved here because the records' Paths are cleared and
            // rebuilt below; without this, the new ExecInfoPath entries would lose the chosen
            // state.
            bool delInfoSelected = false;
            bool historyAutocompleteInfoSelected = false;

            // If Records holds several records of the same type, the last one wins for both the
            // reference and its flag.
            foreach (var record in Records)
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (record.InfoType == PrivacyInfoType.Authorization) // параметров авторизации пользователя
                {
                    delInfo = record;
                    delInfoSelected = record.Delete;
                }
                else if (record.InfoType == PrivacyInfoType.History) // поля для автозаполнения
                {
                    historyAutocompleteInfo = record;
                    historyAutocompleteInfoSelected = record.Delete;
                }
            }

            // On the first run no Authorization record exists, so one is created with this finder
            // as Parent and its selection stays false; later runs reuse the record and only drop
            // its old paths.
            if (delInfo == null)
            {
                delInfo = new PrivacyInfoRecord(applicationName, PrivacyInfoType.Authorization);
                delInfo.Parent = this;
                Records.Add(delInfo);
            }
            else
                delInfo.Paths.Clear();

            cancellationToken.ThrowIfCancellationRequested();
            // CleanOldIePrivacyData is passed as a method group, not called here.
            var path = new ExecInfoPath(CleanOldIePrivacyData);
            // The entry is attached only when the path reports a non-null Pattern.
            if (path.Pattern != null)
            {
                path.NeedsToBeDeleted = delInfoSelected;
                delInfo.Paths.Add(path);
            }

            // Same create-or-reuse step as for the Authorization record, applied to the History
            // record.
            if (historyAutocompleteInfo == null)
            {
                historyAutocompleteInfo = new PrivacyInfoRecord(applicationName, PrivacyInfoType.History);
                historyAutocompleteInfo.Parent = this;
                Records.Add(historyAutocompleteInfo);
            }
            else
                historyAutocompleteInfo.Paths.Clear();
            
            // Тк C# edb не читает необходимо сохранить их отдельно
            var  historyPath = new ExecInfoPath(() => DeleteHistory());
            // The lambda discards DeleteHistory's bool result; this entry goes into the
            // Authorization record's paths but takes its selection from the History record.
            if (historyPath.Pattern != null)
            { 
                historyPath.NeedsToBeDeleted = historyAutocompleteInfoSelected;
                delInfo.Paths.Add(historyPath);
            }

            //Destinations lists in Windows 10
            if (Common.SystemProfiler.OsVersion >= Common.OsVersion.Win10)
            {
                // Added only on Windows 10 or later, again under the Authorization record and
                // gated by the History selection.
                var destinationsListPath = new ExecInfoPath(CleanDestinationsList);
                if (destinationsListPath.Pattern != null)
                {
                    destinationsListPath.NeedsToBeDeleted = historyAutocompleteInfoSelected;
                    delInfo.Paths.Add(destinationsListPath);
                }
            }

            // The base scan runs after the executable paths are in place, so it works over the
            // rebuilt records.
            base.FindPrivacyInfo(cancellationToken, types);

            // Both records end with the History selection as their Delete flag; for example,
            // History selected and Authorization not selected gives true for both.
            if (delInfo != null)
                delInfo.Delete = historyAutocompleteInfoSelected;
            if (historyAutocompleteInfo != null)
                historyAutocompleteInfo.Delete = historyAutocompleteInfoSelected;

            // A final cancellation check after the base scan, so a cancel raised during it still
            // surfaces to the caller.
            cancellationToken.ThrowIfCancellationRequested();


        }

        /// <summary>
        /// очистка специализированной базы данных старой Internet Explorer: секретов, кэша страниц и форм
        /// </summary>
        private  static void CleanOldIePrivacyData()
        {
            // Any exception, including one caused by a failed store creation, ends the method
            // silently; the caller gets no result either way.
            try
            {

                // Held for the whole pass, so subtype lookup and item deletion are not interleaved
                // with another instance's pass.
                lock (PrivacyDataSyncObj)
                {
                    IPStore store;
                    // The return code is not checked; if store is not set, the first call on it
                    // throws and the outer catch ends the method.
                    int ret = Win32.PStoreCreateInstance(out store, IntPtr.Zero, IntPtr.Zero, 0);
                    // These GUIDs stay zero until a matching subtype is found; Sig_found, not the
                    // GUID values, decides whether deletion runs.
                    Guid IE7_PStoreTypeGuid = new Guid();
                    Guid IE7_PStoreSubTypeGuid = new Guid();
                    bool Sig_found = false;

                    // перебираем в хранилище "типы"
                    IEnumPStoreTypes enumTypes;
                    // Only current-user types are walked.
                    ret = store.EnumTypes(PST_KEY.PST_KEY_CURRENT_USER, 0, out enumTypes);
                    uint count = 0;
                    // Next fetches one GUID per call and sets count to the number returned; the
                    // loop stops after a call that returns zero.
                    do
                    {
                        Guid curType;
                        try
                        {
                            // A FileNotFoundException or COMException from Next ends the type
                            // walk, keeping any match already found.
                            ret = enumTypes.Next(1, out curType, ref count);
                        }
                        catch (FileNotFoundException e)
                        {
                            break;
                        }
                        catch (COMException e)
                        {
                            break;
                        }
                        // перебираем подтипы
                        try
                        {
                            IEnumPStoreTypes enumSubTypes;
                            // A failure to enumerate or read the subtypes of one type is swallowed
                            // by the catch below, and the walk moves on to the next type.
                            ret = store.EnumSubtypes(PST_KEY.PST_KEY_CURRENT_USER, ref curType, 0, out enumSubTypes);

                            uint countInner = 0;
                            do
                            {
                                Guid curSubType;
                                try
                                {
                                    ret = enumSubTypes.Next(1, out curSubType, ref countInner);
                                }
                                catch (COMException e)
                                {
                                    break;
                                }

                                try
                                {
                                    IntPtr pTypeInfo;
                                    // The returned pointer is copied into a managed PST_TYPEINFO
                                    // so its display name can be read.
                                    ret = store.GetSubtypeInfo(PST_KEY.PST_KEY_CURRENT_USER, ref curType, ref curSubType, out pTypeInfo, 0);
                                    var typeInfo = (PST_TYPEINFO)Marshal.PtrToStructure(pTypeInfo, typeof(PST_TYPEINFO));

                                    // The comparison ignores case; if several subtypes match, the
                                    // last one seen is kept.
                                    if (String.Compare(InternetExplorerSubTypeDisplayName, typeInfo.szDisplayName, true) == 0)
                                    {
                                        IE7_PStoreTypeGuid = curType;
                                        IE7_PStoreSubTypeGuid = curSubType;
                                        Sig_found = true;
                                    }
                                }
                                catch (COMException e)
                                {
                                    // don't care
                                }
                            } while (countInner != 0);
                        }
                        catch (COMException e)
                        {
                            // don't care
                        }
                    } while (count != 0);

                    // Without a matching subtype, nothing is deleted.
                    if (Sig_found)
                    {
                        try
                        {
                            IEnumPStoreItems enumItems;
                            ret = store.EnumItems(PST_KEY.PST_KEY_CURRENT_USER, ref IE7_PStoreTypeGuid, ref IE7_PStoreSubTypeGuid, 0, out enumItems);
                            uint countItem = 0;
                            // Items are enumerated and deleted in the same loop, one name per Next
                            // call.
                            do
                            {
                                string name;
                                try
                                {
                                    ret = enumItems.Next(1, out name, ref countItem);
                                }
                                catch (COMException e)
                                {
                                    break;
                                }
                                    try
                                    {
                                        // A failed delete is skipped so the remaining items are
                                        // still tried.
                                        ret = store.DeleteItem(PST_KEY.PST_KEY_CURRENT_USER, ref IE7_PStoreTypeGuid, ref IE7_PStoreSubTypeGuid, name, IntPtr.Zero, 0);
                                    }
                                    catch (COMException e)
                                    {
                                        // don't care. can't clean - will be cleaned later.
                                    }
                            } while (countItem != 0);
                        }
                        catch (COMException e)
                        {
                            // don't care
                        }
                    }
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Чистит список Destinations с Windows 10
        /// </summary>
        private static void CleanDestinationsList()
        {
            // The tool's path is fixed under Program Files; if the file is absent, Process.Start
            // throws and the catch below discards the exception.
            string jumpListUtil = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"GarroVio by GalmeVia-Caltarel\SearchHelper\Data\jumplistutil.exe");
            try
            {
                // The process is started but not waited on, and its exit code is never read, so
                // the caller cannot tell whether the jump list was cleaned.
                var proc = Process.Start(jumpListUtil, "__IE__=clean__");

            }
            catch
            {
            }
        }
        
        
   /// <summary>
   /// Удаляет историю https://learn.microsoft.com/en-us/previous-versions/windows/internet-explorer/ie-developer/platform-apis/aa753606(v=vs.85)
   /// </summary>
        /// <returns></returns>
        private static bool DeleteHistory()
        {
            // Returns true only when ClearHistory returns 0; a missing class registration, a null
            // instance or any exception returns false.
            try {
                // GetTypeFromCLSID resolves the registered COM class, and the created object is
                // used through IUrlHistoryStg2.
                var t = Type.GetTypeFromCLSID(new Guid("3C374A40-BAE4-11CF-BF7D-00AA006946EE"));
                if (t == null) return false;
                var urlHis = (IUrlHistoryStg2)Activator.CreateInstance(t);
                if (urlHis == null) return false;
                try {
                    var result = urlHis.ClearHistory();
                    return result == 0;
                } finally {
                    // The finally releases the COM object even when ClearHistory throws, so the
                    // wrapper is not held until garbage collection.
                    Marshal.FinalReleaseComObject(urlHis);
                }
            } catch {
                return false;
            }
        }

        /// <summary>
        /// Returns the holder built in the constructor, the same instance on every call.
        /// </summary>
        public override ExtensionHolder GetHolderProgram()
        {
            return _extensionHolder;
        }

        /// <summary>
        /// A type cleaned within the last minute is not searched again. Example: with the last
        /// clean at 10:00:30 and now 10:01:10, the test 10:01:30 &lt; 10:01:10 is false, so the
        /// search is skipped; at 10:01:31 it is allowed.
        /// </summary>
        protected override bool AllowPrivacySearch(PrivacyInfoType type)
        {
            var time = GetLastCleanTime(type);
            if (time != null)
                return time.Value.AddMinutes(1) < DateTime.Now;
            // With no recorded clean time, the search is always allowed.
            return true;
        }
    }
}
