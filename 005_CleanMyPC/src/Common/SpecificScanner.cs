/*
 * Scans folders described by XML sections on a low-priority background thread and adds the
 * matching files, in batches, to a ResultInfo tree owned by the WPF application. StartScaning runs
 * ScaningMethod, which splits a 0–100 progress budget across sections and programs and passes each
 * program to SearchFilesByXmlProgramPathsQueue. That method checks blacklist keys and then either
 * lists one folder directly or starts a helper thread that fills a shared queue, which it drains
 * in a loop. The files are filtered by _temp and turned into tree nodes by AddFilesToResultInfo,
 * and changes to the tree are made through the application Dispatcher. Setting Pause blocks the
 * scanning loops on a ManualResetEvent, and SearchEndEvent fires once the scan has run for at
 * least MinTime.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.ServiceProcess;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

using Common;
using Alvario.Common.Helper;
using Alvario.Common.Helper.ShellLink;
using Alvario.Data.UserListsData;
using Alvario.Modules.Logging.Loggers;
using Logger = Common.Logger;

namespace CleanMyPC.Common
{
    /// <summary>
    /// Owns one scanning thread plus a short-lived helper thread per recursive path. Progress and
    /// section changes are reported through events, and found files go into the MyComputer tree on
    /// the UI thread.
    /// </summary>
    public class SpecificScanner : IDisposable
    {
        public delegate void ScaningEnd();

        /// <summary>
        /// Raised once at the end of ScaningMethod, only if a handler is attached, and on the
        /// scanning thread rather than the UI thread.
        /// </summary>
        public event ScaningEnd SearchEndEvent;

        /// <summary>
        /// Raised on every CurrentProgress assignment from whichever thread made it, which during a
        /// scan is a worker thread, so handlers that touch UI must marshal themselves.
        /// </summary>
        public event Action<SpecificScanner> ProgressChanged;

        /// <summary>
        /// Invoked through the Dispatcher once per section, before any of that section's programs
        /// are scanned.
        /// </summary>
        public event Action<SearchHelper.XmlSection> StartScanningSection;

        public static string k10 = "MyComputer";
        /// <summary>
        /// Ends up holding the Type of the last program in the current section that has paths,
        /// because the counting loop in ScaningMethod overwrites it for each one.
        /// </summary>
        private string _currentType = string.Empty;

        public readonly string Name;
        /// <summary>
        /// Root of the result tree, read from the application's "MyPC" property on the UI thread
        /// when the scan starts; every "prefix:name" node lookup goes through it.
        /// </summary>
        public ResultInfo MyComputer;
        /// <summary>
        /// First segment of every blacklist key built in this class, e.g.
        /// "&lt;name&gt;:&lt;section&gt;:&lt;type&gt;".
        /// </summary>
        public string MyComputerName;

        private double _currentProgress;
        /// <summary>
        /// Number of programs with at least one path in the current section, recounted for each
        /// section; each program's progress share is the section budget divided by it.
        /// </summary>
        private int CountOfStepsInProgressBar;

        /// <summary>
        /// Folder names for Startup shortcuts: a shortcut inside a folder with one of these names
        /// is left out of the results, like a shortcut whose target still exists.
        /// </summary>
        private List<string> blackLink = new List<string>();

        /// <summary>
        /// Signaled while running; Pause resets it so that any loop checking Pause blocks in
        /// WaitOne until Pause is cleared again.
        /// </summary>
        private ManualResetEvent Resume = new ManualResetEvent(true);

        /// <summary>
        /// Handed to FileIOHelper.FillListWithFileInfos by the helper thread; the drain loop waits
        /// on it for up to 100 ms when it has nothing else to do.
        /// </summary>
        private AutoResetEvent FilesAdded = new AutoResetEvent(false);

        /// <summary>
        /// Filled by the helper thread and drained by the scanning thread, which copies and clears
        /// it inside lock(queue).
        /// </summary>
        private List<FileInfo> queue = new List<FileInfo>();

        private bool _pause;

        /// <summary>
        /// Stays null when the constructor gets a null argument, in which case StartScaning does
        /// nothing.
        /// </summary>
        private readonly Thread SearchThread;

        private readonly List<SearchHelper.XmlSection> xmlSections;

        private readonly SearchHelper.SpecificPaths SpecificPaths;

        private SearchHelper.XmlSection currentScanningXmlSection;

        /// <summary>
        /// Minimum scan duration before SearchEndEvent is raised, so even a scan that finds nothing
        /// takes about half a second.
        /// </summary>
        public static TimeSpan MinTime = TimeSpan.FromSeconds(0.51);


        private App _mw;
        private DateTime _startTime;

        /// <summary>
        /// With a null app or section list the constructor returns at once, so the thread,
        /// SpecificPaths and Name are left unset and blackLink stays empty. Otherwise the thread
        /// copies the caller's culture, so strings it formats match the UI.
        /// </summary>
        public SpecificScanner(App mw, List<SearchHelper.XmlSection> xmlSections)
        {
            if (mw == null || xmlSections == null)
                return;
            SearchThread = new Thread(ScaningMethod)
            {
                IsBackground = true
            };
            SearchThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            SearchThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            SearchThread.Priority = System.Threading.ThreadPriority.Lowest;
            this.xmlSections = xmlSections;
            Name = "My PC Scanner";

            SpecificPaths = new SearchHelper.SpecificPaths();
            _mw = mw;
            // Goes through the Pause setter so Resume starts signaled.
            Pause = false;

            blackLink.Add("ms-windows-store");
            blackLink.Add("ms-spd");
            blackLink.Add("ms-drive-to");
        }

        public string CurrentType
        {
            get { return _currentType; }
            set { _currentType = value; }
        }

        /// <summary>
        /// Every write, including the many += updates from worker threads, raises ProgressChanged
        /// synchronously.
        /// </summary>
        public double CurrentProgress
        {
            get { return _currentProgress; }
            set
            {
                _currentProgress = value;
                ProgressChanged?.Invoke(this);
            }
        }

        /// <summary>
        /// Only code that checks Pause and then calls Resume.WaitOne actually stops; those checks
        /// sit between folders, batches, files and exclusion rules.
        /// </summary>
        public bool Pause
        {
            get { return _pause; }
            set
            {
                if (value)
                {
                    Resume.Reset();
                }
                else
                {
                    Resume.Set();
                }

                _pause = value;
            }
        }

        public List<SearchHelper.XmlSection> Base => xmlSections;
        /// <summary>
        /// True while ScaningMethod is working; cleared when it finishes or when StopScaning is
        /// called.
        /// </summary>
        public bool IsAlive { get; private set; }

        #region IDisposable     
        /// <summary>
        /// Dispose objects and kill threads
        /// </summary>
        /// <param name="disposing">destroy thread only when disposing is true - started from code</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the two wait handles are released here; no thread is touched.
            if (disposing)
            {
                Resume.Dispose();
                FilesAdded.Dispose();
            }
        }

        /// <summary>

        /// Call by client code (not destructor!) to dispose unmanages 

        /// resourses explicitly

        /// </summary>

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// A Thread can be started once, so a second call throws ThreadStateException; create a new
        /// scanner to scan again.
        /// </summary>
        public void StartScaning()
        {
            SearchThread?.Start();
        }

        private void ScaningMethod()
        {
            if (_mw == null || xmlSections == null)
                return;
            IsAlive = true;

            Logger.Log("Start " + Name);
            // Dispatcher.Invoke blocks until the UI thread has read the root node, so MyComputer
            // is set before any scanning starts.
            _mw.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)(() =>
            {
                MyComputer = (ResultInfo)_mw.Properties["MyPC"];
                MyComputerName = MyComputer.Name;
            }));
            _startTime = DateTime.Now;
            UserSettings.Current.LastScanDate = _startTime;
            CurrentProgress = 0;
            // Program sections are weighted 1.5 per program and the others 1. For example, a
            // "Programs" section with 4 programs (6 steps) and another section with 4 (4 steps)
            // give a sum of 10, so their budgets are 60 and 40.
            double countOfStepsSum = 0;
            for (int i = 0; i < xmlSections.Count; i++)
                countOfStepsSum += xmlSections[i].Programs.Count * (xmlSections[i].MySpecificType == "Programs" ? 1.5 : 1);
            for (int i = 0; i < xmlSections.Count; i++)
            {
                double countOfStepsCurrent =
                            xmlSections[i].Programs.Count * (xmlSections[i].MySpecificType == "Programs" ? 1.5 : 1);
                // A section with no programs gets 0, which also avoids dividing by a zero sum.
                double progressForSection = countOfStepsCurrent == 0 ? 0 : (countOfStepsCurrent) * 100 / countOfStepsSum;
                currentScanningXmlSection = xmlSections[i];
                CountOfStepsInProgressBar = 0;
                // Counts only the programs that are non-null and have paths, because only those
                // are scanned below and take a share of the section budget.
                foreach (SearchHelper.XmlProgram xmlProgram in currentScanningXmlSection.Programs)
                    if (xmlProgram != null && xmlProgram.Paths.Count > 0)
                    {
                        CurrentType = xmlProgram.Type;
                        CountOfStepsInProgressBar++;
                    }

                if (StartScanningSection != null)
                    _mw.Dispatcher.Invoke(DispatcherPriority.Background, StartScanningSection,
                                             currentScanningXmlSection);
                foreach (SearchHelper.XmlProgram xmlProgram in currentScanningXmlSection.Programs)
                    if (xmlProgram != null && xmlProgram.Paths.Count > 0)
                    {
                        // Reports the program name to FileIOHelper before its paths are scanned.
                        FileIOHelper.ScanPathChange(xmlProgram.Name);
                        SearchFilesByXmlProgramPathsQueue(xmlProgram, progressForSection);
                    }
            }

            Logger.Log("End " + Name);
            IsAlive = false;
            // Polls every 10 ms until MinTime has passed since _startTime, then raises the event
            // on this thread.
            if (SearchEndEvent != null)
            {
                while (DateTime.Now - _startTime < MinTime)
                    Thread.Sleep(10);

                // что б ждать при 0 найденых элементов
                SearchEndEvent();
            }
        }

        private void ScaningEnded(object sender, EventArgs e)
        {
            IsAlive = false;

            SearchEndEvent();
        }

        /// <summary>
        /// Scans every path of one program and credits its share of progress. For example, a
        /// section budget of 40 with 4 programs gives progressForPath = 10.
        /// </summary>
        private void SearchFilesByXmlProgramPathsQueue(SearchHelper.XmlProgram xmlProgram, double progressForSection)
        {
            bool descriptionSet = false;
            double progressForPath = progressForSection / CountOfStepsInProgressBar;

            // A null program still uses up its share, so the progress total stays near 100.
            if (xmlProgram == null)
            {
                CurrentProgress += (progressForPath);
                return;
            }

            // Node key for this program: section type, then ":Type" if present, e.g. "Cache:Logs";
            // radix adds ":Name". The two blacklist checks below test the type-level key and then
            // the program-level key.
            string prefix = currentScanningXmlSection.MySpecificType +
                                      (string.IsNullOrEmpty(xmlProgram.Type) ? "" : ":" + xmlProgram.Type);
            string radix = ":" + xmlProgram.Name;

            if (UserLists.Current.BlackList.Contains(MyComputerName + ":" + prefix, true))
            {
                CurrentProgress += (progressForPath);
                return;
            }

            if (UserLists.Current.BlackList.Contains(MyComputerName + ":" + prefix + radix, true))
            {
                CurrentProgress += (progressForPath);
                return;
            }


            double progressloclocleft = progressForPath;
            // Keeps back 10% of the program share; each path gets (share − 10%) / pathCount. For
            // example, a share of 10 with 2 paths gives 4.5 per path, and the remaining 1 is
            // credited at the end.
            double procPlusCounter = progressForPath * 0.1;
            bool multipath = xmlProgram.Paths.Count > 1;
            foreach (SearchHelper.XmlPath xmlPath in xmlProgram.Paths)
            {
                FileIOHelper.ScanPathChange(xmlPath.Path);
                DirectoryInfo root;


                List<FileInfo> result = new List<FileInfo>();
                if (Pause)
                    Resume.WaitOne();
                // Clears any signal left over from a previous path so the drain loop does not wake
                // up on stale data.
                FilesAdded.Reset();
                bool show = _getToShow(xmlPath);

                double progressLocal = (progressloclocleft - procPlusCounter) / (xmlProgram.Paths.Count);
                double restProcPlusDeltaprogressLocal = progressLocal;
                // Skips the path if its own key is blacklisted. When show comes from the extension
                // rather than an explicit ToShow, it also skips if the "path:path\extension" key
                // is blacklisted. The program name is part of the key only when the program has
                // several paths.
                if (UserLists.Current.BlackList.Contains(
                    MyComputerName + ":" + prefix + (multipath ? radix : "") + ":" + xmlPath.Path, true) ||
                     (!(!show || xmlPath.ToShow.HasValue) &&
                      UserLists.Current.BlackList.Contains(
                          MyComputerName + ":" + prefix + (multipath ? radix : "") + ":" + xmlPath.Path + ":" +
                          xmlPath.Path + Path.DirectorySeparatorChar + xmlPath.Extension, true)))
                {
                    CurrentProgress += progressLocal;
                    continue;
                }

                try
                {
                    // A missing folder is skipped by continue, which also skips the progress
                    // subtraction at the end of the loop, so its slice stays in progressForPath
                    // and is credited after the loop.
                    if (!Directory.Exists(xmlPath.Path))
                        continue;

                    root = new DirectoryInfo(xmlPath.Path);
                    // With several paths, each folder gets its own child node under the program,
                    // because its path is added to the node key.
                    string theStringpleasefixname = multipath ? ":" + xmlPath.Path : "";
                    if (xmlPath.SearchInSubDirectories)
                    {
                        int direct = root.GetDirectories().Length;
                        // Estimated number of batches, from d top-level subfolders:
                        // d·(d·(d+1)+1)+2. For d = 2 this gives 16; for d = 0 it gives 2.
                        double countOfMaxPercents = direct * (direct * (direct + 1) + 1) + 2;
                        // The order must match the unpacking in
                        // GetAllSubDirsWithAccessQueueThread: root folder, search pattern, and an
                        // access-check flag that is true unless CloseProgramBeforeClean is true.
                        object[] objs = new object[] {root, SpecificPaths.GetNotOurExtansion(xmlPath.Extension),
                            !(xmlProgram.CloseProgramBeforeClean == true)};

                        Thread ScanningImMyPCThread = new Thread(GetAllSubDirsWithAccessQueueThread)
                        {
                            IsBackground = true
                        };
                        ScanningImMyPCThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                        ScanningImMyPCThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                        ScanningImMyPCThread.Start(objs);
                        bool haveToLook = true;
                        string pth = xmlPath.Path;
                        // Keeps draining while the helper thread runs, while the last pass found
                        // files, or while files are still queued, so files added just before the
                        // helper ends are still collected.
                        while (ScanningImMyPCThread.IsAlive || haveToLook || queue.Count > 0)
                        {
                            // The body is skipped only when nothing is pending, the queue is empty
                            // and FilesAdded was not signaled within 100 ms. Because of
                            // short-circuiting, the wait happens only in that idle case.
                            if (!(!haveToLook && queue.Count <= 0 && !FilesAdded.WaitOne(100, true)))
                            {
                                if (Pause)
                                    Resume.WaitOne();
                                haveToLook = false;
                                FileInfo[] a;
                                // Takes a snapshot and clears the queue under the lock, so the
                                // helper can keep adding while this batch is filtered and added
                                // outside the lock.
                                lock (queue)
                                {
                                    a = new FileInfo[queue.Count];

                                    if (queue.Count > 0)
                                    {
                                        queue.CopyTo(a);
                                        queue.Clear();
                                        // Forces at least one more pass after a non-empty batch,
                                        // so files queued in the meantime are not missed.
                                        haveToLook = true;
                                    }
                                }

                                List<FileInfo> sat = _temp(a, xmlPath);

                                // Each batch is credited progressLocal / countOfMaxPercents, so
                                // the path's slice is used up gradually however many batches
                                // arrive.
                                AddFilesToResultInfo(sat, prefix + radix, theStringpleasefixname, show,
                                                     xmlPath.RegExp, pth, progressLocal / countOfMaxPercents,
                                                     xmlProgram.ExePath, xmlProgram.Name, xmlProgram.Type);

                                // The description is copied onto the program node once, on the
                                // first pass after that node exists; descriptionSet is captured by
                                // the lambda, so the UI thread's write stops later attempts.
                                if (!descriptionSet)
                                    _mw.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)(() =>
                                    {
                                        var found = MyComputer.Find(prefix + radix);
                                        if (found != null)
                                        {
                                            if (xmlProgram.Description != null)
                                            {
                                                found.Description = xmlProgram.Description;
                                                found.CurrentCleanType = xmlProgram.Type;
                                                descriptionSet = true;
                                            }
                                        }
                                    }));

                                // Each batch takes a fraction of what remains, and the divisor
                                // shrinks by 5% while it is above 2. For example, 4.5 with 16
                                // gives 0.28125, leaving 4.21875 and a divisor of 15.2.
                                progressLocal -= progressLocal / countOfMaxPercents;
                                if (countOfMaxPercents > 2)
                                    countOfMaxPercents = countOfMaxPercents * 0.95;
                            }
                        }

                        // Whatever the batches did not use is credited once the loop ends.
                        CurrentProgress += progressLocal;
                    }
                    else
                    {
                        // The non-recursive case lists only the top folder, synchronously and in
                        // one batch.
                        result.AddRange(root.GetFiles(SpecificPaths.GetNotOurExtansion(xmlPath.Extension),
                                                      SearchOption.TopDirectoryOnly));
                        // Unless the program must be closed before cleaning, files that cannot be
                        // opened with full access are dropped and logged as locked.
                        if (xmlProgram.CloseProgramBeforeClean != true)
                        {
                            int remCounter = result.RemoveAll(fi =>
                            {
                                if (FileIOHelper.CanGetFullAccess(fi.FullName, false))
                                {
                                    return false;
                                }


                                LoggerBase<MyComputerLogger>.Current.LogInfo(
                                    "Locked file skipped, size " + fi.Length + " bytes: " + fi.FullName);
                                return true;
                            });
                        }

                        List<FileInfo> res = _temp(result, xmlPath);

                        AddFilesToResultInfo(res, prefix + radix, theStringpleasefixname, show,
                                             xmlPath.RegExp, xmlPath.Path, progressLocal, xmlProgram.ExePath,
                                             xmlProgram.Name, xmlProgram.Type);


                    }
                }
                catch (UnauthorizedAccessException)
                {
                    // An access-denied folder is skipped, and its progress slice stays in
                    // progressForPath as with a missing folder.
                    continue;
                }
                catch (ThreadAbortException)
                {
                    // When StopScaning aborts the thread, the partly filled program node is
                    // rebuilt on the UI thread so the tree stays consistent; the runtime rethrows
                    // ThreadAbortException at the end of this catch block.
                    _mw.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)(() =>
                    {
                        var find = MyComputer.Find(prefix + radix);
                        if (find != null)
                        {
                            var ch = find.Delete;
                            find.RebuildTree(false);
                            find.EnableParentVisualChild();
                            find.Delete = xmlProgram.ByDefaultEnabled;
                            find.Delete = ch;
                        }
                    }));
                }
                catch (Exception)
                {
                }

                // Removes this path's initial slice from the program share. After every path has
                // been handled, what remains is the 10% reserve plus the slices of paths that were
                // skipped by continue.
                progressForPath -= restProcPlusDeltaprogressLocal;
            }


            // commit
            _mw.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)(() =>
            {
                ResultInfo rinf = MyComputer.Find(prefix + radix);
                if (rinf != null)
                {
                    rinf.RebuildTree(false);
                    rinf.EnableParentVisualChild();
                    rinf.Delete = xmlProgram.ByDefaultEnabled;
                }
            }));
            CurrentProgress += (progressForPath);
        }


        /// <summary>
        /// Filters files against the path's exclusion list. A directory rule with a full path needs
        /// an exact folder match, otherwise a case-sensitive substring of the folder. A file rule
        /// with a full path needs an exact name match, otherwise a case-insensitive suffix. A null
        /// input gives an empty list.
        /// </summary>
        private List<FileInfo> _temp(IEnumerable<FileInfo> files, SearchHelper.XmlPath xmlPath)
        {
            if (files == null)
                return new List<FileInfo>();
            List<FileInfo> ls = new List<FileInfo>();
            foreach (FileInfo fi in files)
            {
                if (Pause)
                    Resume.WaitOne();
                // An exception while testing a file drops that file only.
                try
                {
                    bool opsGood = true;
                    foreach (SearchHelper.XmlNotIcludeFile ss in xmlPath.NotIncludeList)
                    {
                        if (Pause)
                            Resume.WaitOne();

                        if (ss.IsDirectory)
                        {
                            if (ss.IsFullPath)
                            {
                                if (fi.DirectoryName == ss.Path)
                                {
                                    opsGood = false;
                                    break;
                                }
                            }
                            else
                            {
                                if (fi.DirectoryName.IndexOf(ss.Path) >= 0)
                                {
                                    opsGood = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            if (ss.IsFullPath)
                            {
                                if (fi.FullName == ss.Path)
                                {
                                    opsGood = false;
                                    break;
                                }
                            }
                            else
                            {
                                if (fi.FullName.ToLower().EndsWith((ss.Path).ToLower()))
                                {
                                    opsGood = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (opsGood)
                        ls.Add(fi);
                }
                catch
                {
                }
            }
            return ls;
        }



        /// <summary>
        /// Helper-thread entry point: it fills the shared queue through FileIOHelper and signals
        /// FilesAdded. The thread ends when that call returns, which ends one condition of the
        /// drain loop.
        /// </summary>
        private void GetAllSubDirsWithAccessQueueThread(object _current)
        {
            object[] objs = (object[]) _current;

            DirectoryInfo di;
            string MatchFilesSearchPattern;
            bool CheckSirectoriesForEnableRemark = false;


            di = objs[0] as DirectoryInfo;
            MatchFilesSearchPattern = objs[1] as string;
            CheckSirectoriesForEnableRemark = (bool) objs[2];


            FileIOHelper.FillListWithFileInfos(ref queue, di, MatchFilesSearchPattern, FilesAdded,
                                               CheckSirectoriesForEnableRemark, false);
        }


        /// <summary>
        /// An explicit ToShow wins; otherwise files are shown only when
        /// SpecificPaths.hasSpecificSimbols reports no special symbols in the extension.
        /// </summary>
        private bool _getToShow(SearchHelper.XmlPath xmlPath)
        {
            if (xmlPath.ToShow != null)
            {
                return (bool) xmlPath.ToShow;
            }
            return !SpecificPaths.hasSpecificSimbols(xmlPath.Extension);
        }

        /// <summary>
        /// Aborts the scanning thread, which surfaces as the ThreadAbortException caught per path.
        /// Any exception here, including a null SearchThread, is swallowed.
        /// </summary>
        internal void StopScaning()
        {
            try
            {
                IsAlive = false;
                SearchThread.Abort();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Turns a filtered batch into child nodes of one tree node and credits Progressleft. An
        /// empty or null batch only credits the progress.
        /// </summary>
        private void AddFilesToResultInfo(List<FileInfo> result, string prefix, string sufix,
                                          bool toShow, string regExp, string PathToFolder, double Progressleft,
                                          string exePath = null, string programName = null, string type = null)
        {
            if (result == null || result.Count == 0)
            {
                CurrentProgress += Progressleft;
                return;
            }

            string ResultInfoPath = prefix + sufix;
            // These fixed keys map to fixed node paths, dropping the suffix, so such entries
            // collect under one shared node.
            if (prefix == "Startup")
            {
                ResultInfoPath = "Startup:Registry";
            }

            if (prefix == "Restore")
            {
                ResultInfoPath = "Restore";
            }

            if (prefix == "Translation")
            {
                ResultInfoPath = "Translation";
            }

            if (prefix == "Backups")
            {
                ResultInfoPath = "Backups";
            }


            if (prefix == "MsTranslation")
            {
                ResultInfoPath = "MsTranslation";
                try
                {
            
                    // Keeps the newest file by last write time out of the results; if it was the
                    // only one, nothing is added and the progress is credited.
                    FileInfo temp = result.OrderByDescending(x => x.LastWriteTime).FirstOrDefault();
                    if (temp != null)
                    result.Remove(temp);
                    if (result.Count == 0)
                    {
                        CurrentProgress += Progressleft;
                        return;
                    }

                }
                catch (Exception)
                {

                }
              
            }


            if (prefix == "Optimize")
                ResultInfoPath = "Optimize";
            if (prefix == "Quarantines")
                ResultInfoPath = "Quarantines";
            // A blacklisted target node cancels the whole batch before any node is created.
            if (UserLists.Current.BlackList.Contains(MyComputerName + ":" + ResultInfoPath, true))
                return;
            if (currentScanningXmlSection.MySpecificType == "Programs")
                if (!toShow)
                {
                    int index = PathToFolder.LastIndexOf(Path.DirectorySeparatorChar);
                    if (index > 0)
                    {
                        if (index <= PathToFolder.Length - 3)
                        {
                            try
                            {
                                Regex reg = new Regex(regExp);
                                string myLanguageName =
                                   reg.Match(PathToFolder.Substring(index + 1, PathToFolder.Length - index - 1))
                                      .Groups[1].Value.ToLower();
                                string langName;
                                if (LanguagesHelper.CheckPossibleLanguageNames(myLanguageName, out langName))
                                    myLanguageName = langName;

                                int langId;
                                if (Int32.TryParse(myLanguageName, out langId))
                                {
                                    myLanguageName = new System.Globalization.CultureInfo(langId).Name.ToLower();
                                    if (LanguagesHelper.CheckPossibleLanguageNames(myLanguageName, out langName))
                                        myLanguageName = langName;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }


            ResultInfo parent = null;
            // Finds or creates the target node on the UI thread. ExeFile goes to the parent when
            // that parent is the program's own node, so the executable is attached at program
            // level.
            _mw.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)(() =>
            {
                parent = MyComputer.FindOrCreate(ResultInfoPath);
                parent.PathToFolder = PathToFolder;
                if (parent.Parent != null && parent.Parent.Name == programName)
                    parent.Parent.ExeFile = exePath;
                else
                    parent.ExeFile = exePath;
                if (currentScanningXmlSection.MySpecificType == "Programs" && !toShow)
                    parent.SetLanguageLocalizedName(regExp, App.CurrentApp.Locale.UnknownLanguage, PathToFolder);
            }));

            // Guards against a node that was not created, still crediting the batch's progress.
            if (parent == null)
            {
                CurrentProgress += Progressleft;
                return;
            }

            // Adds nodes in groups of 100 with one AddRange call each. For example, 250 files give
            // three UI calls with 100, 100 and 50 nodes.
            int selectizeSize = 100;
            for (int j = 0; j < result.Count; j += selectizeSize)
            {
                List<ResultInfo> infos = new List<ResultInfo>(selectizeSize);
                for (int i = j; i < j + selectizeSize && i < result.Count; i++)
                {
                    FileInfo fi = result[i];
                    FileIOHelper.ScanPathChange(fi.FullName);
                    if (currentScanningXmlSection.MySpecificType == "Programs" && toShow)
                    {
                        int index = fi.FullName.LastIndexOf(Path.DirectorySeparatorChar);
                        if (index > 0)
                        {
                            if (index <= fi.FullName.Length - 3)
                            {
                                try
                                {
                                    Regex reg = new Regex(regExp);
                                    string myLanguageName =
                                       reg.Match(fi.FullName.Substring(index + 1, fi.FullName.Length - index - 1))
                                          .Groups[1].Value.ToLower();
                                    DirectoryInfo currentParent = fi.Directory;
                                    bool found = false;
                                    for (int tryCounter = 0; tryCounter < 3; tryCounter++)
                                    {
                                        string langName;
                                        if (LanguagesHelper.CheckPossibleLanguageNames(myLanguageName, out langName))
                                            myLanguageName = langName;

                                        int langId;
                                        if (Int32.TryParse(myLanguageName, out langId))
                                        {
                                            myLanguageName =
                                                new System.Globalization.CultureInfo(langId).Name.ToLower();
                                            if (LanguagesHelper.CheckPossibleLanguageNames(myLanguageName, out langName)
                                            )
                                                myLanguageName = langName;
                                        }
                                        if (currentParent == null)
                                            break;
                                        myLanguageName = currentParent.Name;
                                        currentParent = currentParent.Parent;
                                    }
                                    if (found)
                                        continue;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }

                    // A Startup shortcut is kept only when its resolved target is on a fixed or
                    // removable drive, does not exist as a file or folder, and the shortcut is not
                    // in a blackLink folder. Other drive types, existing targets and resolution
                    // errors all skip the file.
                    if (prefix == "Startup")
                    {
                        try
                        {
                            var realFilePath = ShellLinkHelper.ResolveShortcut(fi.FullName);
                            FileInfo realFileInfo = new FileInfo(realFilePath);
                            DriveInfo drv = new DriveInfo(realFileInfo.Directory.Root.FullName);

                            switch (drv.DriveType)
                            {
                                case DriveType.Unknown:
                                case DriveType.NoRootDirectory:
                                case DriveType.Network:
                                case DriveType.CDRom:
                                case DriveType.Ram:
                                    continue;
                                case DriveType.Removable:
                                case DriveType.Fixed:
                                default:
                                    if (File.Exists(realFilePath) || IsDirectory(realFilePath)
                                        || (fi.Directory != null &&
                                            blackLink.Any(item => String.Equals(item, fi.Directory.Name, StringComparison.CurrentCultureIgnoreCase))))
                                    {
                                        continue;
                                    }
                                    break;
                            }


                        }
                        catch (Exception)
                        {
                            continue;
                        }

                    }

                    if (Pause)
                        Resume.WaitOne();
                    // Each file is checked against the blacklist and built on the UI thread; nodes
                    // are collected in infos and attached by the AddRange call after the inner
                    // loop.
                    _mw.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)(() =>
                    {
                        try
                        {

                            if (UserLists.Current.BlackList.Contains(
                                MyComputerName + ":" + PathToFolder + @":" + fi.FullName, true))
                                return;
                            if (UserLists.Current.BlackList.Contains(
                                MyComputerName + ":" + PathToFolder + ":" + fi.FullName, true))
                                return;
                            var ri = new ResultInfo(fi.FullName, 1, fi.Length, toShow) { ExeFile = exePath };
                            if (type != null)
                                ri.CurrentCleanType = type;
                            LoggerBase<MyComputerLogger>.Current.LogInfo("Found file, size " + fi.Length + " bytes: " + fi.FullName);

                            infos.Add(ri);
                            // For a node whose name contains "Recycle.Bin", the recycle bin is
                            // emptied after a clean that leaves the node with no children.
                            if (parent.Name.Contains(@"Recycle.Bin"))
                            {
                                parent.AfterClean = (Action<ResultInfo>)(cleaned =>
                                {
                                    if (cleaned.Child.Count == 0)
                                    {
                                        SearchHelper.RecycleCleaner.EmptyRecycleBin();
                                    }
                                });
                            }
                            if (toShow)
                                if (currentScanningXmlSection.MySpecificType == "Programs")
                                    ri.SetLanguageLocalizedName(regExp, ((App)Application.Current).Locale.UnknownLanguage, PathToFolder);
                            // Startup entries are displayed by file name rather than by full path.
                            if (prefix == "Startup")
                                ri.LocalizedName = Path.GetFileName(fi.FullName);
                        }
                        catch
                        {
                        }
                    }));
                }
                _mw.Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)(() =>
                {
                    parent.AddRange(infos);
                }));
            }
            CurrentProgress += (Progressleft);
        }

        /// <summary>
        /// Returns false for any path whose attributes cannot be read, such as a missing or
        /// inaccessible path.
        /// </summary>
        private static bool IsDirectory(string path)
        {
            bool res = false;
            try
            {
                var data = File.GetAttributes(path);

                if ((data & FileAttributes.Directory) == FileAttributes.Directory)
                    res = true;
            }
            catch (Exception)
            {
                // Incorrect path?
                // Permission denied?
            }

            return res;
        }

        /// <summary>
        /// Converts the files to full paths and uses the string overload; no files or a null root
        /// gives "".
        /// </summary>
        private string GetPathToFolder(List<FileInfo> result, DirectoryInfo root, string oldPathToFolder)
        {
            if (result == null || result.Count == 0 || root == null)
                return "";


            List<string> paths = new List<string>();
            foreach (FileInfo info in result)
                paths.Add(info.FullName);
            return GetPathToFolder(paths, root.FullName, oldPathToFolder);
        }

        /// <summary>
        /// Returns the deepest folder under rootPath that contains every path. For example, with
        /// root C:\A and files C:\A\B\x and C:\A\B\C\y, the deepest folder is C:\A\B\C; "C:\A\B" is
        /// a prefix of both paths but "C:\A\B\C" is not, so the result is C:\A\B.
        /// </summary>
        private string GetPathToFolder(List<string> filePaths, string rootPath, string oldPathToFolder)
        {
            if (filePaths == null || filePaths.Count == 0 || rootPath == null)
                return "";
            // Adds a dummy entry under the old folder to the caller's list, so the result is also
            // an ancestor of that folder.
            if (!String.IsNullOrEmpty(oldPathToFolder))
                filePaths.Add(oldPathToFolder + Path.DirectorySeparatorChar + "AllOtherFiles");
            string maxLenPath = filePaths[0];
            foreach (string filePath in filePaths)
                if (Path.GetDirectoryName(filePath).Length > Path.GetDirectoryName(maxLenPath).Length)
                    maxLenPath = filePath;
            var folders = Path.GetDirectoryName(maxLenPath).Replace(rootPath, "")
                              .Split(new[] {Path.DirectorySeparatorChar},
                                     StringSplitOptions.RemoveEmptyEntries);
            var retVal = rootPath;
            foreach (var fold in folders)
            {
                string newRetVal = retVal + Path.DirectorySeparatorChar + fold;
                // The test is a plain string prefix check on each full path.
                if (!filePaths.TrueForAll(file => file.StartsWith(newRetVal)))
                    break;
                retVal = newRetVal;
            }
            return retVal;
        }
    }
}
