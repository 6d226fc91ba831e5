using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using SearchHelper.ExtensionModule.Finders;

namespace SearchHelper.ExtensionModule
{
    /// <summary>
    /// Waits until none of the Holders runs. Start checks at once and then every interval;
    /// MonitoringEnded is raised once, when no holder runs any more or Stop is called, and its
    /// handlers are then dropped, so each Start is answered by the handlers added for it. Checks
    /// after the first run on the context of the thread that called Start.
    /// </summary>
    public class HolderProgramMonitor
    {
        private readonly object sync = new object();
        private Timer timer;
        private bool isMonitoring;

        public List<ExtensionHolder> Holders { get; } = new List<ExtensionHolder>();

        /// <summary>
        /// The holders found running by the last check.
        /// </summary>
        public List<ExtensionHolder> RunningHolders { get; private set; } = new List<ExtensionHolder>();

        public event ThreadStart MonitoringEnded;

        public void Start(int interval)
        {
            lock (sync)
                isMonitoring = true;

            if (CheckHolders())
                return;

            SynchronizationContext context = SynchronizationContext.Current;

            lock (sync)
            {
                if (isMonitoring)
                {
                    timer = new Timer(state =>
                    {
                        if (context != null)
                            context.Post(s => CheckHolders(), null);
                        else
                            CheckHolders();
                    }, null, interval, interval);
                }
            }
        }

        public void Stop()
        {
            End();
        }

        /// <summary>
        /// Kills the processes of the running holders; the next check then ends the monitoring.
        /// </summary>
        public void KillAll()
        {
            foreach (ExtensionHolder holder in RunningHolders)
            {
                foreach (Process process in Process.GetProcessesByName(holder.ProcessName))
                {
                    try
                    {
                        process.Kill();
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Returns true when no holder runs and the monitoring has ended.
        /// </summary>
        private bool CheckHolders()
        {
            RunningHolders = Holders.ToArray().Where(holder => holder != null && holder.IsRunning()).ToList();

            if (RunningHolders.Count > 0)
                return false;

            End();
            return true;
        }

        private void End()
        {
            ThreadStart handlers;

            lock (sync)
            {
                if (!isMonitoring)
                    return;

                isMonitoring = false;
                timer?.Dispose();
                timer = null;
                handlers = MonitoringEnded;
                MonitoringEnded = null;
            }

            handlers?.Invoke();
        }
    }
}
