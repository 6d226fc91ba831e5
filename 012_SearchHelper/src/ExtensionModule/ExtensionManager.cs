using System;
using System.Collections.Generic;
using System.Threading;
using SearchHelper.ExtensionModule.Finders;

namespace SearchHelper.ExtensionModule
{

    public class ExtensionManager
    {
        /// <summary>
        /// The order of this list is the order in which every scan, clean and progress step visits
        /// the finders.
        /// </summary>
        private readonly List<ExtensionFinder> _finders = new List<ExtensionFinder>()
        {
            new MicrosoftEdgeExtensionFinder(),
            new IePluginFinder(),
            new MozillaPluginFinder(),
            new OperaExtensionFinder(),
            new OperaDeveloperExtensionFinder(),
            new ChromeExtensionFinder(),
            new SafariExtensionFinder(),
            new GadgetFinder() { },
            new WindowsProgramFinder()
        };

        private int _removedCount = 0;
        private int _totalCount = 0;
    
        public ExtensionManager()
        {

            // Subscription errors are swallowed per finder, so one faulty finder does not stop the
            // others from being wired.
            foreach (var finder in _finders)
            {
                try
                {
                    // The lambda reads ExtensionFound when it fires, so subscribers added after
                    // construction still receive results.
                    finder.ExtensionFound += (ext) =>
                    {
                        ExtensionFound(ext);
                    };

                    finder.SearchComplete += CheckSearchComplete;

                    finder.ExtensionRemoved += ExtensionRemovedHandler;
                }
                catch { }
            }

            Monitor = new HolderProgramMonitor();
        }

        public ExtensionHolder[] GetHolderPrograms()
        {
            var ret = new List<ExtensionHolder>();

            try
            {
                foreach (var finder in _finders)
                {
                    var holder = finder.GetHolderProgram();

                    if (holder != null)
                        ret.Add(holder);
                }
            }
            catch { }

            return ret.ToArray();
        }

        public event ThreadStart SearchComplete;
        public event Action<Extension> ExtensionFound;
        public event Action<Extension> ExtensionRemoved;
        public event Action<double> Progress;

        public event ThreadStart CleanComplete;

        public HolderProgramMonitor Monitor { get; set; }

        private void ExtensionRemovedHandler(Extension ext)
        {
            // The count is never reset, so a second Clean adds to the value left by the first.
            _removedCount++;
            if (ExtensionRemoved != null)
                ExtensionRemoved(ext);

            if (Progress != null)
                Progress(100.0 * _removedCount / _totalCount);
        }

        private void CheckSearchComplete()
        {
            // The flag is set when any finder has left NotStarted, and SearchComplete is raised
            // only when the flag stays false.
            bool allCompleted = false;

            foreach (var finder in _finders)
                if (finder.State != FinderState.NotStarted)
                    allCompleted = true;

            if (!allCompleted)
            {
                if (SearchComplete != null)
                    SearchComplete();
            }
        }

        private void GetTotalCount()
        {
            // This adds to the previous total instead of replacing it, and only entries with
            // Delete set are counted.
            foreach (var finder in _finders)
                _totalCount += finder.Results.FindAll(e => e.Entry != null && e.Entry.Delete == true).Count;
        }

        public void StartScan()
        {
            // The holder list is rebuilt on every call so programs found by an earlier scan are
            // not waited on again.
            Monitor.Holders.Clear();
            Monitor.Holders.AddRange(GetHolderPrograms());

            // The monitor drops its handlers once it has raised MonitoringEnded, so this handler
            // answers this call only.
            Monitor.MonitoringEnded += DoStartScan;

            Monitor.Start(1000);
        }

        private void DoStartScan()
        {
            foreach (var finder in _finders)
            {
                try
                {
                    if (finder != null)
                    {
                        // A finder that already ran is stopped before it is restarted.
                        if (finder.State != FinderState.NotStarted)
                            finder.Stop();
                    
                        finder.State = FinderState.WillBeStarted;

                        try
                        {
                            finder.Find();
                        }
                        catch { }
                    }
                }
                catch (Exception) { }
            }
        }

        public void Clean()
        {

            try
            {
                // The total must be taken before the finders clean, because cleaning removes
                // entries from Results.
                GetTotalCount();
                Monitor.Holders.Clear();
                Monitor.Holders.AddRange(GetHolderPrograms());

                // As for the scan, the monitor raises this handler once and then drops it.
                Monitor.MonitoringEnded += Monitor_MonitoringEndedBeforeClean;

                Monitor.Start(1000);
            }
            catch { }
        }

        private void Monitor_MonitoringEndedBeforeClean()
        {
            // Cleaning runs on a pool thread so the monitor's callback returns at once.
            bool launched = ThreadPool.QueueUserWorkItem(new WaitCallback(DoClean));
        }

        public void StopScan()
        {
            foreach (var finder in _finders)
            {
                try
                {
                    finder.Stop();
                }
                catch { }
            }
        }

        private void DoClean(object obj)
        {
            try
            {
                // An exception from one finder ends the loop, and CleanComplete is then not
                // raised.
                foreach (var finder in _finders)
                    finder.Clean();

                if (CleanComplete != null)
                    CleanComplete();
            }
            catch { }
        }
    }
}
