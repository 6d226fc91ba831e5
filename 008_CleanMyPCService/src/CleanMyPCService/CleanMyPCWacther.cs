using Common;
using Alvario.Common.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SearchHelper;
using CleanMyPC.Common;

namespace CleanMyPCService
{
    /// <summary>
    /// Static watcher over every recycle bin folder. It keeps a running map of file path to size
    /// plus a directory list, and a total that is reported through throttled alerts and can be
    /// emptied on a worker thread. Paths are stored lower-cased so that scan results and watcher
    /// events land on the same keys.
    /// </summary>
    public class CleanMyPCWacther
    {
        /// <summary>
        /// Seconds after _dateTime that must pass before a non-forced alert may fire. Skip() grows
        /// it, SkipZero() clears it, and each non-forced pass that reaches the time check takes one
        /// off.
        /// </summary>
        private static int _skip = 0;
        private static Thread cleaningThread;
        public static CleanFinishedAction CleanFinished;
        public static Action<double> CleanProgressChanged;
        private static Thread computingSizeThread;
        private static bool doRecycleMonitoring;
        public static bool cleaningInProgress;
        public static List<string> DirectoriesToDelete = new List<string>();
        public static Dictionary<string, long> FilesToDelete = new Dictionary<string, long>();
        public static event Action<string> FileSystemEntryDeleted;
        public static List<string> recycles = RecycleCleaner.GetAllRecyclers();
        private static bool sizeComputed;
        public static Action<long> TrashSizeChanged;
        private static long trashSize;
        private static List<FileSystemWatcher> watchers;

        private static DateTime _dateTime = DateTime.UtcNow;
        /// <summary>
        /// Duplicates are ignored, so a directory reported by both the scan and a watcher event is
        /// kept once.
        /// </summary>
        private static void AddDirectoryToDeleteCollection(string fullPath)
        {
            lock (addingToDeleteCollectionLock)
            {
                if (!DirectoriesToDelete.Contains(fullPath))
                {
                    DirectoriesToDelete.Add(fullPath);
                }
            }
        }

        /// <summary>
        /// When a path is already known, the total changes only by the size difference, so a file
        /// seen twice is not counted twice. Any failure, such as the file vanishing before its
        /// length is read, leaves both the map and the total unchanged.
        /// </summary>
        private static void AddFileToDeleteCollection(string fullPath)
        {
            try
            {
                FileInfo file = new FileInfo(fullPath);

                lock (addingToDeleteCollectionLock)
                {
                    if (FilesToDelete.ContainsKey(fullPath))
                    {
                        long existingSize = FilesToDelete[fullPath];
                        FilesToDelete[fullPath] = file.Length;
                        TrashSize += FilesToDelete[fullPath] - existingSize;
                    }
                    else
                    {
                        FilesToDelete.Add(fullPath, file.Length);
                        TrashSize += FilesToDelete[fullPath];
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same rules as the path overload, but the key is lower-cased here because scan results
        /// come in with their original case.
        /// </summary>
        private static void AddFileToDeleteCollection(FileInfo file)
        {
            string fullPath = file.FullName.ToLower();

            try
            {
                lock (addingToDeleteCollectionLock)
                {
                    if (FilesToDelete.ContainsKey(fullPath))
                    {
                        long existingSize = FilesToDelete[fullPath];
                        FilesToDelete[fullPath] = file.Length;
                        TrashSize += FilesToDelete[fullPath] - existingSize;
                    }
                    else
                    {
                        FilesToDelete.Add(fullPath, file.Length);
                        TrashSize += FilesToDelete[fullPath];
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Abort can throw if the thread has already ended. That exception is swallowed so the flag
        /// is always cleared.
        /// </summary>
        public static void CancelClean()
        {
            if (cleaningThread != null)
            {
                try
                {
                    cleaningThread.Abort();
                }
                catch { }
            }
            cleaningInProgress = false;
        }

        /// <summary>
        /// Scans every bin that exists. Setting SizeComputed raises an alert, and the explicit
        /// raise after it repeats the check with the final total.
        /// </summary>
        public static void ComputeTrashSize()
        {
            foreach (string recycle in recycles)
            {
                if (Directory.Exists(recycle))
                {
                    ComputeTrashDirSize(recycle);
                }
            }
            SizeComputed = true;
            computingSizeThread = null;
            RaiseTrashSizeChanged(trashSize);
        }

        public static bool DoRecycleMonitoring
        {
            get
            {
                return doRecycleMonitoring;
            }

            set
            {
                doRecycleMonitoring = value;
                CleanMyPCService.Log("DoRecycleMonitoring = " + value.ToString());
            }
        }

        public static bool NeedCleanRecycle
        {
            get { return DoRecycleMonitoring && TrashSize > CleanMyPC.Common.UserSettings.Current.AdvancedRecycleMonitorSize; }
        }

        /// <summary>
        /// Both branches need a finished size scan, monitoring on, a bin change seen, the timer
        /// flag set, no clean running and a subscriber. A forced call then fires at once and
        /// restarts the throttle window. A normal call must also wait out _skip seconds from
        /// _dateTime.
        /// </summary>
        public static void RaiseTrashSizeChanged(long newtrashSize, bool force = false)
        {
            if (force)
            {
                if (sizeComputed && DoRecycleMonitoring && RecycleBinChanged)
                {
                    if (RecycleBinTimerElapsed && !cleaningInProgress && TrashSizeChanged != null)
                    {
                        SkipZero();
                        TrashSizeChanged(newtrashSize);
                    }
                }
            }
            else
            {
                if (sizeComputed && DoRecycleMonitoring && RecycleBinChanged)
                {
                    if (RecycleBinTimerElapsed && !cleaningInProgress && TrashSizeChanged != null)
                    {
                        // After more than an hour since the last reset, the backoff is dropped so
                        // an alert can fire again.
                        if (DateTime.UtcNow > _dateTime.AddHours(1))
                            SkipZero();
                        if (DateTime.UtcNow >= _dateTime.AddSeconds(_skip))
                        {
                            SkipZero();
                            TrashSizeChanged(newtrashSize);
                        }
                        // Every throttled pass that reaches here counts down _skip by one, so
                        // repeated events also shorten the wait. Once it hits zero the window
                        // restarts from now.
                        _skip--;
                        if (_skip <= 0)
                            SkipZero();
                    }
                }
            }
        }

        private static int _ink = 1;
        /// <summary>
        /// Backoff that doubles on each call within an hour. Starting fresh, three calls add 60,
        /// 120 and 240, so _skip becomes 420 seconds. When more than an hour has passed since
        /// _dateTimeHour, the step goes back to 60.
        /// </summary>
        internal static void Skip()
        {
            if (DateTime.UtcNow > _dateTimeHour.AddHours(1))
            {
                _ink = 1;
                _dateTimeHour = DateTime.UtcNow;
            }
            _skip += 60 * _ink;
            _ink *= 2;
        }

        internal static void SkipZero()
        {
            _skip = 0;
            _dateTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Clears the total and both collections, then rescans on the calling thread. Alerts stay
        /// off while sizeComputed is false.
        /// </summary>
        public static void RefreshTrashSize()
        {
            trashSize = 0;
            SizeComputed = false;
            lock (addingToDeleteCollectionLock)
            {
                FilesToDelete = new Dictionary<string, long>();
                DirectoriesToDelete = new List<string>();
            }
            ComputeTrashSize();
        }

        /// <summary>
        /// Empties the bins on a background thread. A negative availableSize means no size limit.
        /// Otherwise a file larger than the remaining allowance is skipped, and each file deleted
        /// takes its size off that allowance.
        /// </summary>
        public static void StartClean(long availableSize)
        {
            cleaningThread = new Thread(delegate ()
            {
                try
                {
                    long initialSize;
                    Dictionary<string, long> filesToDelete;
                    List<string> dirsToDelete;

                    // The collections are copied under the lock so watcher events can keep
                    // changing the shared ones while this loop runs. Setting cleaningInProgress
                    // here also stops alerts for the length of the clean.
                    lock (addingToDeleteCollectionLock)
                    {
                        cleaningInProgress = true;

                        initialSize = CleanMyPCWacther.TrashSize;
                        filesToDelete = new Dictionary<string, long>(FilesToDelete);
                        dirsToDelete = new List<string>(DirectoriesToDelete);
                    }

                    bool skippedes = false;
                    bool deleteded = false;

                    long deletedSize = 0;
                    long processedSize = 0;
                    double lastFileProgress = 0;

                    foreach (KeyValuePair<string, long> item in filesToDelete)
                    {
                        // skippedes reports that at least one file was too big for the allowance.
                        // Skipped files still count toward progress.
                        if (availableSize >= 0 && item.Value > availableSize)
                        {
                            skippedes = true;
                        }
                        else
                        {
                            string path = item.Key;

                            if (FileIOHelper.DeleteFile(path))
                            {
                                availableSize -= item.Value;
                                deletedSize += item.Value;
                            }
                            else
                            {
                                // When a delete fails, the entry is dropped from the shared map
                                // and its size is taken off the total. deleteded then tells the
                                // caller that something could not be removed.
                                deleteded = true;
                                lock (addingToDeleteCollectionLock)
                                {
                                    if (CleanMyPCWacther.FilesToDelete.ContainsKey(item.Key))
                                    {
                                        CleanMyPCWacther.TrashSize -= CleanMyPCWacther.FilesToDelete[item.Key];
                                        CleanMyPCWacther.FilesToDelete.Remove(item.Key);
                                    }
                                }
                            }
                        }
                        processedSize += item.Value;

                        // File deletion fills 0 to 95 percent, and the final call sends 100. For
                        // example, 500 of 1000 bytes processed gives 47.5. A report is only sent
                        // after a rise of at least 0.5.
                        double fileProgress = processedSize * 95d / initialSize;

                        if (fileProgress - lastFileProgress >= 0.5)
                        {
                            if (CleanProgressChanged != null)
                            { CleanProgressChanged(fileProgress); }

                            lastFileProgress = fileProgress;
                        }
                    }

                    // Directories are removed only when every byte captured at the start was
                    // deleted, so folders that still hold skipped or failed files are left in
                    // place.
                    if (deletedSize == initialSize)
                    {
                        // Sorting by path length ascending and walking backwards removes longer,
                        // deeper paths before their parents.
                        dirsToDelete.Sort(delegate (string s1, string s2)
                        {
                            return s1.Length - s2.Length;
                        });

                        for (int i = dirsToDelete.Count - 1; i >= 0; i--)
                        {
                            if (!FileIOHelper.DeleteDirectory(dirsToDelete[i], true))
                            {
                                string ss = dirsToDelete[i].ToString();
                            }
                        }
                    }

                    if (CleanProgressChanged != null)
                    { CleanProgressChanged(100); }

                    if (CleanFinished != null)
                    { CleanFinished(deletedSize, skippedes, deleteded); }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Always rescans from disk afterwards so the map and total match what is
                    // really left, whether the clean succeeded, failed or was aborted.
                    RefreshTrashSize();
                    lock (addingToDeleteCollectionLock)
                    {
                        cleaningInProgress = false;
                    }
                }

            });
            cleaningThread.IsBackground = true;
            cleaningThread.Name = "clean recycle";
            cleaningThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            cleaningThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;

            cleaningThread.Start();
        }

        /// <summary>
        /// Setting this to true is what first allows alerts, and it tries to raise one right away.
        /// </summary>
        public static bool SizeComputed
        {
            get { return sizeComputed; }

            set
            {
                sizeComputed = value;
                if (value)
                {
                    RaiseTrashSizeChanged(trashSize, false);
                }
            }
        }

        /// <summary>
        /// The size scan starts before the watchers exist, so entries created in between may be
        /// picked up by a later event or a later rescan. StartWatcher and StopWatcher share a lock
        /// so they never run over each other.
        /// </summary>
        public static void StartWatcher()
        {
            lock (startStopWatcherLock)
            {
                CleanMyPCService.Log("Start RD FilesToDelete");
                computingSizeThread = new Thread(ComputeTrashSize);
                computingSizeThread.IsBackground = true;
                computingSizeThread.Name = "computing initial size";
                computingSizeThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                computingSizeThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;

                computingSizeThread.Start();

                watchers = new List<FileSystemWatcher>();

                foreach (string recycle in recycles)
                {
                    if (Directory.Exists(recycle))
                    {
                        CleanMyPCService.Log("Start RD Watcher on :" + recycle);
                        try
                        {
                            FileSystemWatcher watcher = new FileSystemWatcher(recycle);
                            watcher.IncludeSubdirectories = true;

                            watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.Size;

                            // Add event handlers.
                            watcher.Changed += OnChanged;
                            watcher.Created += OnChanged;
                            watcher.Deleted += OnChanged;
                            watcher.Renamed += OnRenamed;

                            watchers.Add(watcher);


                            watcher.EnableRaisingEvents = true;
                        }
                        catch (Exception e)
                        {
                            CleanMyPCService.Log("Start RD Watcher on :" + recycle + " problem:" + e);
                        }
                    }
                }
                CleanMyPCService.Log("Items in RD :" + watchers.Count.ToString());
                CleanMyPCService.Log("DoRecycleMonitoring= " + ((CleanMyPC.Common.UserSettings.Current == null) ? String.Empty : CleanMyPC.Common.UserSettings.Current.AdvancedRecycleMonitorSize.ToString()));

                // Unlike RefreshDoRecycleMonitoringStatus, this looks only at the size limit, not
                // at the enable flag.
                DoRecycleMonitoring = CleanMyPC.Common.UserSettings.Current.AdvancedRecycleMonitorSize > 0;
            }
        }

        private static readonly object addingToDeleteCollectionLock = new object();

        private static void ComputeTrashDirSize(string recycle)
        {
            DirectoryInfo d = new DirectoryInfo(recycle);
            string filename = "*.*";

            FileIOHelper.FindAllFileSystemEntries(d, filename, delegate (List<DirectoryInfo> dirs)
            {
                foreach (DirectoryInfo dir in dirs)
                {
                    AddDirectoryToDeleteCollection(dir.FullName.ToLower());
                }
            }, delegate (List<FileInfo> files)
            {
                foreach (FileInfo file in files)
                {
                    AddFileToDeleteCollection(file);
                }
            }, false, false);
        }

        /// <summary>
        /// Recognises recycle bin data entries from the name alone. On Windows 10 and later the
        /// name must be "$R" plus six more characters with a matching "$I" companion in the same
        /// folder. On older systems it must be "$R", then the drive letter, then a number. When
        /// there is no drive root, "x" is used as the letter.
        /// </summary>
        private static bool IsValidDeletedFileOrFolder(string fullPath)
        {

            bool isValidFsEntry = false;



            if (!string.IsNullOrEmpty(fullPath))
            {
                string fileName = Path.GetFileName(fullPath);
                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fullPath);
                string dirPath = Path.GetDirectoryName(fullPath);

                string drive = Path.GetPathRoot(fullPath);
                if (!string.IsNullOrEmpty(drive))
                    drive = drive.Substring(0, 1);
                else
                    drive = "x";

                isValidFsEntry = (SystemProfiler.OsVersion >= ReadableOSVersion.Windows10 && fileNameWithoutExtension.StartsWith(@"$R", StringComparison.OrdinalIgnoreCase) && fileNameWithoutExtension.Length == 8 &&
                    File.Exists(Path.Combine(dirPath, @"$I" + fileName.Substring(2, fileName.Length - 2))))
                    ||
                    (SystemProfiler.OsVersion < ReadableOSVersion.Windows10 && fileNameWithoutExtension.StartsWith(@"$R" + drive, StringComparison.OrdinalIgnoreCase) && long.TryParse(fileNameWithoutExtension.Substring(2, fileNameWithoutExtension.Length - 2), out long i));
            }

            return isValidFsEntry;
        }

        /// <summary>
        /// Resets state directly without raising an alert. The collections are cleared here without
        /// taking the collection lock.
        /// </summary>
        public static void StopWatcher()
        {
            lock (startStopWatcherLock)
            {
                CleanMyPCService.Log("Stop RD Watcher");
                foreach (FileSystemWatcher watcher in watchers)
                {
                    CleanMyPCService.Log("Stop RD Watcher on :" + watcher.Path);
                    try
                    {
                        watcher.EnableRaisingEvents = false;

                        watcher.Dispose();
                    }
                    catch (Exception e)
                    {
                        CleanMyPCService.Log("Start RD Watcher on :" + watcher.Path + " problem:" + e);
                    }
                }
                watchers.Clear();

                if (computingSizeThread != null)
                {
                    try
                    {
                        computingSizeThread.Abort();
                    }
                    catch { }
                    computingSizeThread = null;
                }

                FilesToDelete.Clear();
                DirectoriesToDelete.Clear();

                trashSize = 0;
                sizeComputed = false;

                CleanMyPCService.Log("Stop RD FilesToDelete");
            }
        }

        private static readonly object startStopWatcherLock = new object();
        public static long TrashSize
        {
            get
            {
                return trashSize;
            }

            set
            {
                if (trashSize != value)
                {
                    trashSize = value;
                }
            }
        }

        public static bool RecycleBinChanged { get; set; } = false;

        public static void UpdateState()
        {
            ReminderSystem.Reminders.ReminderSettingsForType reminderSettingsForType = ReminderSystem.Reminders.ReminderSettings.Current.GetSettingsForType(ReminderSystem.Reminders.ReminderType.KILL_RecycleBin);

            if (reminderSettingsForType != null)
            {
                if (reminderSettingsForType.IsShow)
                {
                    RaiseTrashSizeChanged(trashSize);
                }
            }
        }

        /// <summary>
        /// How the recycle bin is checked, as the automatic-cleanup window chooses it (the
        /// service's custom command less 130): at the next logon, in ten minutes, in one hour, in
        /// four hours, or by restarting the alert backoff.
        /// </summary>
        public enum RecycleBinState
        {
            RunOnNextLogon,
            CheckToday,
            CheckOnceInEveryHour,
            CheckOnceInFourHours,
            RestartWatcher
        }

        public static bool RecycleBinTimerElapsed { get; set; } = false;
        public static void RefreshDoRecycleMonitoringStatus()
        {
            DoRecycleMonitoring = CleanMyPC.Common.UserSettings.Current.IsRecycleBinMonitorEnable && CleanMyPC.Common.UserSettings.Current.AdvancedRecycleMonitorSize > 0;
        }
        private static DateTime _dateTimeHour = DateTime.UtcNow;


        private static void OnChanged(object source, FileSystemEventArgs e)
        {
            CleanMyPCService.Log("OnChanged " + DoRecycleMonitoring);
            // Specify what is done when a file is changed, created, or deleted.
            string fullPath = e.FullPath.ToLower();

            switch (e.ChangeType)
            {
                // A new directory is scanned in full so that files moved in together with it are
                // counted.
                case WatcherChangeTypes.Created:
                    RecycleBinChanged = true;
                    {
                        if (File.Exists(fullPath))
                        {
                            if (!Alvario.Common.Helper.FileIOHelper.IsIgnoredFile(fullPath))
                            {
                                AddFileToDeleteCollection(fullPath);
                                RaiseTrashSizeChanged(trashSize);
                            }
                        }

                        if (Directory.Exists(fullPath))
                        {
                            AddDirectoryToDeleteCollection(fullPath);
                            ComputeTrashDirSize(fullPath);
                            RaiseTrashSizeChanged(trashSize);
                        }

                        // Raised only for entries whose names follow the recycle bin naming rule,
                        // not for every file created.
                        if (IsValidDeletedFileOrFolder(fullPath))
                        {
                            RaiseFileSystemEntryDeleted(fullPath);
                        }
                    }
                    break;

                case WatcherChangeTypes.Deleted:
                    try
                    {
                        lock (addingToDeleteCollectionLock)
                        {
                            if (FilesToDelete.ContainsKey(fullPath))
                            {
                                TrashSize -= FilesToDelete[fullPath];
                                bool deleted = FilesToDelete.Remove(fullPath);
                            }
                            else if (DirectoriesToDelete.Contains(fullPath))
                            {
                                RemoveDirectoryFromDeleteCollections(fullPath);
                            }
                        }
                    }
                    catch { }
                    break;

                // The size is updated here without raising an alert. The next alert will carry the
                // new total.
                case WatcherChangeTypes.Changed:
                    RecycleBinChanged = true;
                    if (File.Exists(fullPath))
                    {
                        if (!Alvario.Common.Helper.FileIOHelper.IsIgnoredFile(fullPath))
                        {
                            AddFileToDeleteCollection(fullPath);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// A rename moves the entry to its new key but keeps its size, so the total does not
        /// change.
        /// </summary>
        private static void OnRenamed(object source, RenamedEventArgs e)
        {
            string oldFullPath = e.OldFullPath.ToLower();
            string fullPath = e.FullPath.ToLower();

            lock (addingToDeleteCollectionLock)
            {
                if (FilesToDelete.TryGetValue(oldFullPath, out long existingSize))
                {
                    bool removed = FilesToDelete.Remove(oldFullPath);
                    FilesToDelete.Add(fullPath, existingSize);
                }
                else if (DirectoriesToDelete.Contains(oldFullPath))
                {
                    bool removed = DirectoriesToDelete.Remove(oldFullPath);
                    DirectoriesToDelete.Add(fullPath);
                }
            }
        }

        private static void RaiseFileSystemEntryDeleted(string path)
        {
            FileSystemEntryDeleted?.Invoke(path);
        }

        /// <summary>
        /// The caller must hold addingToDeleteCollectionLock. Matching is a plain prefix test on
        /// lower-cased paths. Removing from the end of the list keeps the indexes valid.
        /// </summary>
        private static void RemoveDirectoryFromDeleteCollections(string fullPath)
        {
            long size = 0;
            bool dirremoved = DirectoriesToDelete.Remove(fullPath);
            List<string> filestoremove = new List<string>();

            foreach (KeyValuePair<string, long> item in FilesToDelete)
            {
                if (item.Key.StartsWith(fullPath))
                {
                    filestoremove.Add(item.Key);
                    size += item.Value;
                }
            }

            foreach (string item in filestoremove)
            {
                bool fileremoved = FilesToDelete.Remove(item);
            }

            for (int i = DirectoriesToDelete.Count - 1; i >= 0; i--)
            {
                if (DirectoriesToDelete[i].StartsWith(fullPath))
                {
                    DirectoriesToDelete.RemoveAt(i);
                }
            }

            TrashSize -= size;
        }
    }
}
