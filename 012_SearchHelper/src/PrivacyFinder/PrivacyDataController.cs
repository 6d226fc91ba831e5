/*
 * Keeps the list of browser privacy finders, runs searches that add the finders whose browsers
 * show as installed, and erases the paths marked for deletion. A tri-state "delete all" flag is
 * pushed down into the finders and recomputed from them. SetterFromChild stops the two directions
 * from feeding back into each other. Erase first collects the holder programs of finders that have
 * something to clean and checks them on the dispatcher, raising ProgramsNeedToBeClosed when any
 * are running. It then searches again and removes the matching paths on a background thread,
 * skipping records whose application name matches a holder in the monitor's RunningHolders.
 * Changes to collections the UI observes are marshalled through DispatcherHelper.Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SearchHelper.ExtensionModule;
using SearchHelper.PrivacyFinder.Finders;
using Common;
using System.Threading;
using Alvario.Infrastructure;
using Alvario.Common.DispatherUtilities;
using System.Windows.Threading;
using SearchHelper.ExtensionModule.Finders;

namespace SearchHelper.PrivacyFinder
{
    /// <summary>
    /// Searches all supported browsers for personal information and traces.
    /// </summary>
    public class PrivacyDataController : ViewModelBase
    {
        /// <summary>
        /// When true, the DeleteAllFinders setter only stores and notifies, without pushing the
        /// value into the finders; PrivacyInfoFinderBase.FullDelete sets it around its call to
        /// UpdateDeleteAllFindersStatus, so one finder's change does not overwrite the others.
        /// </summary>
        public bool SetterFromChild;

        /// <summary>
        /// Holders is cleared and refilled on each Erase, and RunningHolders after the check
        /// decides which queued items are dropped.
        /// </summary>
        readonly HolderProgramMonitor Monitor = new HolderProgramMonitor();

        /// <summary>
        /// Handlers receive the monitor so they can inspect its running holders;
        /// RaiseProgramsNeedToBeClosed ignores the returned bool.
        /// </summary>
        public delegate bool ProgramsNeedToBeClosedEventHandler(HolderProgramMonitor monitor);

        /// <summary>
        /// Returns true at the first marked path of any record of any registered finder, and false
        /// when there are no finders, records or paths.
        /// </summary>
        public bool IsNeedToDelete
        {
            get
            {
                foreach (IPrivacyInfoFinder finder in _finders)
                {
                    foreach (PrivacyInfoRecord record in finder.Records)
                    {
                        foreach (PrivacyPath.IInfoPath path in record.Paths)
                        {
                            if (path.NeedsToBeDeleted)
                                return true;
                        }
                    }
                }
                return false;
            }
        }

        private bool? _deleteAllFinders;
        /// <summary>
        /// Null means a mixed selection. A set from outside (SetterFromChild false) sets
        /// ChangeFromParent on each finder, so that finder's FullDelete setter does not call back
        /// into UpdateDeleteAllFindersStatus while the value is being pushed down.
        /// </summary>
        public bool? DeleteAllFinders
        {
            get
            {
                return _deleteAllFinders;
            }
            set
            {
                if (!SetterFromChild)
                {
                    foreach (IPrivacyInfoFinder item in Finders)
                    {
                        ((PrivacyInfoFinderBase)item).ChangeFromParent = true;
                        PrivacyInfoFinderBase privacyInfoFinderBase = (PrivacyInfoFinderBase)item;

                        // Finders without non-empty records keep their FullDelete, matching
                        // UpdateDeleteAllFindersStatus, which ignores them as well.
                        if (item.HasNotEmptyRecords)
                            item.FullDelete = value;
                            
                        privacyInfoFinderBase.ChangeFromParent = false;
                    }
                }
                _deleteAllFinders = value;
                RaisePropertyChanged("DeleteAllFinders");
            }
        }


        public event ProgramsNeedToBeClosedEventHandler ProgramsNeedToBeClosed;

        /// <summary>
        /// Holds the finders that are shown; StartSearch appends to it only through the dispatcher.
        /// </summary>
        private readonly ObservableList<IPrivacyInfoFinder> _finders = new ObservableList<IPrivacyInfoFinder>();

        public ObservableList<IPrivacyInfoFinder> Finders => _finders;
        
        /// <summary>
        /// Registers all known finders.
        /// </summary>
        public void AddAllKnownFinders()
        {
            // Parent is set so each finder's FullDelete setter can report back to
            // UpdateDeleteAllFindersStatus.
            _finders.Add(new MicrosoftEdgePrivacyInfoFinder { Parent = this });
            _finders.Add(new IePrivacyInfoFinder { Parent = this });
            _finders.Add(new OperaPrivacyInfoFinder { Parent = this });
            _finders.Add(new OperaDeveloperPrivacyInfoFinder { Parent = this });
            _finders.Add(new MozillaPrivacyInfoFinder { Parent = this });            
            _finders.Add(new ChromePrivacyInfoFinder { Parent = this });
            _finders.Add(new SafariPrivacyInfoFinder { Parent = this });
            _finders.Add(new ExplorerPrivacyInfoFinder { Parent = this });
        }

        /// <summary>
        /// Builds fresh, unregistered instances on every call; StartSearch uses them as candidates
        /// for finders not yet in _finders.
        /// </summary>
        public List<IPrivacyInfoFinder> GetAllKnownFinders()
        {
            return new List<IPrivacyInfoFinder>
            {
                new MicrosoftEdgePrivacyInfoFinder { Parent = this },
                new IePrivacyInfoFinder { Parent = this },
                new OperaPrivacyInfoFinder { Parent = this },
                new OperaDeveloperPrivacyInfoFinder { Parent = this },
                new MozillaPrivacyInfoFinder { Parent = this },
                new ChromePrivacyInfoFinder { Parent = this },
                new SafariPrivacyInfoFinder { Parent = this },
                new ExplorerPrivacyInfoFinder { Parent = this }
            };
        }

        /// <summary>
        /// Refreshes the registered finders first. It then runs the search for each fresh candidate
        /// whose type is not yet registered and adds the candidate only if it is
        /// IsShownAsInstalled. For example, with Chrome and Opera already registered, only the
        /// other six candidates are searched.
        /// </summary>
        public void StartSearch(CancellationToken cancellationToken, bool isDeleteAllFinders = true)
        {
            List<IPrivacyInfoFinder> foundFinders = GetAllKnownFinders();
            UpdateFindersData(cancellationToken);
            cancellationToken.ThrowIfCancellationRequested();
            // Compares exact runtime types, so a subclass instance counts as a different finder
            // from its base type.
            Func<IPrivacyInfoFinder, bool> func = (IPrivacyInfoFinder inputIPrivacyInfoFinder) =>
            {
                int I = 0;
                while (I < _finders.Count)
                {
                    Type typeOfinputIPrivacyInfoFinder = inputIPrivacyInfoFinder.GetType();
                    Type typeOfItem = _finders[I].GetType();

                    if (typeOfinputIPrivacyInfoFinder.Equals(typeOfItem))
                        return true;

                    I++;
                }
                return false;
            };

            cancellationToken.ThrowIfCancellationRequested();

            foreach (var finder in foundFinders)
            {
                IPrivacyInfoFinder privacyInfoFinder = finder;
                cancellationToken.ThrowIfCancellationRequested();
                if (privacyInfoFinder != null && !func(privacyInfoFinder))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    privacyInfoFinder.FindPrivacyInfo(cancellationToken);
                    if (privacyInfoFinder is PrivacyInfoFinderBase && ((PrivacyInfoFinderBase)privacyInfoFinder).IsShownAsInstalled)
                    {
                        // The add is marshalled to the dispatcher, where _finders is changed.
                        DispatcherHelper.Invoke(DispatcherPriority.Normal, new Action(delegate
                        {
                            _finders.Add(privacyInfoFinder);
                        }), true);
                    }
                }
            }
            // Erase passes false here so its rescan does not re-select everything.
            if (isDeleteAllFinders)
                DeleteAllFinders = true;
        }

        /// <summary>
        /// Get actual information of result of PrivacyInfoFinder,
        /// save updates to PrivacyInfoFinder data
        /// </summary>
        public void UpdateFindersData(CancellationToken cancellationToken)
        {
            // Each finder's exceptions are swallowed, including the OperationCanceledException
            // from its own token checks, so cancellation does not stop this loop; StartSearch
            // checks the token right after.
            foreach (var finder in _finders)
            {
                try
                {
                    finder.FindPrivacyInfo(cancellationToken);
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Erases all privacy information from all found browsers.
        /// </summary>
        /// <param name="onErasingFinished">
        /// Method invoked after erasing finished. Bool
        /// value of true indicates that something has been deleted and false
        /// that there was nothing to delete in all browsers.
        /// </param>
        public void Erase(Action<bool> onErasingFinished, CancellationToken cancellationToken, Action<PrivacyInfoRecord> sendAnalytics, bool isManualRemove)
        {
            // Runs in phases: collect holders, check them on the dispatcher while this thread
            // waits, search again, queue the marked paths, drop items of running holders, then
            // erase on a new thread.
            List<ItemToErase> itemsToErase = new List<ItemToErase>();
            // Cleared so only holders belonging to this run are checked.
            Monitor.Holders.Clear();
            foreach (IPrivacyInfoFinder item in _finders)
            {
                cancellationToken.ThrowIfCancellationRequested();
                bool runHolder = false;
                // scan all records of current finder for paths to clean
                // if this path will be cleaned then it's important to check if we need to stop app.
                // check also records that appear to be big(files needs to be deleted or operations with manual removing is chosen)
                foreach (PrivacyInfoRecord record in item.Records)
                {
                    // In manual mode only records flagged IsManualRemove count, and every path of
                    // such a record qualifies whatever its NeedsToBeDeleted value.
                    if (isManualRemove && !record.IsManualRemove)
                        continue;

                    cancellationToken.ThrowIfCancellationRequested();
                    foreach (PrivacyPath.IInfoPath pathToClean in record.Paths)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        if (pathToClean.NeedsToBeDeleted || (isManualRemove && record.IsManualRemove))
                        {
                            runHolder = true;
                        }
                    }
                }

                if (runHolder)
                {
                    // At most one holder is added per finder, however many of its paths qualify.
                    Monitor.Holders.Add(item.GetHolderProgram());
                }
            }



            // Lets this thread block until the check posted with BeginInvoke has finished.
            AutoResetEvent are = new AutoResetEvent(false);


            // check that all needed processes are closed, if not - close them
            bool isRunningHolders = false;
            DispatcherHelper.BeginInvoke(DispatcherPriority.Normal, new Action(delegate
            {
                try
                {
                    // The running check happens between Start and Stop. If any holder is running,
                    // the flag triggers the later pause and handlers are asked to close the
                    // programs.
                    Monitor.Start(1000);
                    if (Monitor.RunningHolders.Count > 0)
                    {
                        isRunningHolders = true;
                        RaiseProgramsNeedToBeClosed(Monitor);
                    }
                    Monitor.Stop();
                }
                catch
                { // this exception will appear when monitoring will fail, sometimes this can briefly wait user interaction, still better than null exception
                }

                // Set outside the try block, so WaitOne returns even when the monitor throws.
                are.Set();

            }), true);

            // we need to wait for some time
            // if your close your explorer on half of the process
            // you can't continue if all is closed
            // also we have to make this check in other thread
            are.WaitOne();
            if (isRunningHolders)
                Thread.Sleep(3000);
            cancellationToken.ThrowIfCancellationRequested();
            
            // here we have to refind data in case some of programs were closed
            // during the period of waiting to make surre we delete correct data
            StartSearch(cancellationToken, false);
            cancellationToken.ThrowIfCancellationRequested();

            // scan all finders again to find new items
            // here we checking more precisely which pathes to delete.
            // there can be only one holder for record
            foreach (var finder in _finders)
            {
                cancellationToken.ThrowIfCancellationRequested();
                foreach (PrivacyInfoRecord record in finder.Records)
                {
                    if (isManualRemove && !record.IsManualRemove)
                        continue;

                    // Reset on every record that passes the manual filter, whether or not any of
                    // its paths gets queued.
                    record.IsSentGA = false;
                    cancellationToken.ThrowIfCancellationRequested();
                    foreach (PrivacyPath.IInfoPath pathToRemove in record.Paths)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        if (pathToRemove.NeedsToBeDeleted || (isManualRemove && record.IsManualRemove))
                        {
                            // The path is paired with its record so the cleaning thread can remove
                            // it from that record's Paths and pass the record to sendAnalytics.
                            itemsToErase.Add(new ItemToErase { Container = record, Item = pathToRemove });
                            
                        }

                    }
                }
            }

            // remove pathes that should be cleaned using monitor
            foreach (var runningHolder in Monitor.RunningHolders)
            {
                cancellationToken.ThrowIfCancellationRequested();
                // Case-insensitive match of the record's ApplicationName against the holder's
                // Name. FindAll returns a separate list, so removing from itemsToErase inside
                // ForEach is allowed. For example, a running holder named "chrome" drops every
                // queued item whose record is named "Chrome".
                itemsToErase.FindAll(delegate(ItemToErase item)
                {
                    return item.Container.ApplicationName.Equals(runningHolder.Name,
                                                                 StringComparison.OrdinalIgnoreCase);
                }).ForEach(item => itemsToErase.Remove(item));
            }

            // Becomes true only if at least one path is actually taken out of its record's Paths
            // collection.
            bool result = false;
            // Erase returns right after starting this thread, so completion is reported only
            // through onErasingFinished. On cancellation the thread returns without calling it at
            // all.
            Thread cleanThread = new Thread(delegate()
            {
                foreach (var itemToErase in itemsToErase)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    
                    // Removal runs on the cleaning thread. sendAnalytics is called once per erased
                    // path, so a record with three queued paths is reported three times.
                    itemToErase.Item.Remove();
                    sendAnalytics(itemToErase.Container);
                    // The record's Paths collection is changed on the dispatcher.
                    DispatcherHelper.Invoke(DispatcherPriority.Send, new Action(delegate
                    {
                        if (itemToErase.Container.Paths.Remove(itemToErase.Item))
                            result = true;
                    }), true);
                    
                }
                if (onErasingFinished != null)
                    DispatcherHelper.Invoke(DispatcherPriority.Send, ((Action)(() => onErasingFinished(result))), true);
            }) {IsBackground = true, Name = "Cleaning", CurrentCulture = Thread.CurrentThread.CurrentCulture, CurrentUICulture = Thread.CurrentThread.CurrentUICulture};

            cleanThread.Start();           

        }

        /// <summary>
        /// Value pair of a record and one of its paths, queued for erasing.
        /// </summary>
        struct ItemToErase
        {
            public PrivacyInfoRecord Container;
            public PrivacyPath.IInfoPath Item;
        }

        /// <summary>
        /// A finder with FullDelete true counts 1 and a mixed (null) finder counts 0.5, but only
        /// finders with non-empty records are counted. Example: three non-empty finders, one true
        /// and one null, give 1.5, not 3, so null; all three true give 3, so true; none selected
        /// gives 0, so false.
        /// </summary>
        public void UpdateDeleteAllFindersStatus()
        {
            double countSelected = 0;
            foreach (IPrivacyInfoFinder item in Finders)
            {
                if (item.FullDelete == true && item.HasNotEmptyRecords)
                    countSelected++;
                else if (item.FullDelete == null && item.HasNotEmptyRecords)
                    countSelected += 0.5;
            }
            if (countSelected == 0)
            {
                DeleteAllFinders = false;
                return;
            }
            if (countSelected == Finders.Where(item => item.HasNotEmptyRecords).ToList().Count)
            {
                DeleteAllFinders = true;
                return;
            }
            DeleteAllFinders = null;
        }

        /// <summary>
        /// The event is copied to a local before the null check, and the handler's return value is
        /// discarded.
        /// </summary>
        private void RaiseProgramsNeedToBeClosed(HolderProgramMonitor monitor)
        {
            var programsNeedToBeClosed = ProgramsNeedToBeClosed;
            if (programsNeedToBeClosed == null)
                return;
            programsNeedToBeClosed(monitor);
        }
    }
}
