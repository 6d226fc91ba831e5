namespace Alvario.Common.TerminationProcesses
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.ServiceProcess;
    using System.Threading;
    using System.Threading.Tasks;
    using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
    using Alvario.Infrastructure.TerminationProcesses;
    using Alvario.Infrastructure.TerminationProcesses.Enums;
    using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;

    /// <summary>
    /// The bundles of processes that must be closed before one cleanup, shown as one entry of the
    /// termination alert. A process item's AppKey names a Windows service or, for the other types,
    /// an application's process (its name, or the path of its program).
    /// </summary>
    public class ProcessesBundleKeeper : IProcessesBundleKeeper
    {
        private static readonly TimeSpan PollInterval = TimeSpan.FromMilliseconds(500);

        public ProcessesBundleKeeper(IList<IProcessesBundleInfo> items)
        {
            Items = items ?? throw new ArgumentNullException(nameof(items));
            IProcessesBundleInfo first = items.FirstOrDefault();
            if (first != null)
            {
                Name = first.Name;
                IconData = first.IconData;
                IconType = first.IconType;
            }
        }

        public string IconData { get; set; }

        public TrashItemIconType IconType { get; set; }

        public bool IsSkip { get; private set; }

        public IList<IProcessesBundleInfo> Items { get; }

        public string Name { get; set; }

        public bool IsProcessesRunning()
        {
            return ProcessItems().Any(IsRunning);
        }

        /// <summary>
        /// Ends every running process of the bundles (stops a service); true when none runs
        /// afterwards.
        /// </summary>
        public Task<bool> ForceQuit()
        {
            return Task.Run(() =>
            {
                foreach (IProcessItem item in ProcessItems())
                {
                    try
                    {
                        if (item.Type == ProcessType.WindowsService)
                        {
                            using (var service = new ServiceController(item.AppKey))
                            {
                                if (service.Status != ServiceControllerStatus.Stopped)
                                {
                                    service.Stop();
                                    service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                                }
                            }
                        }
                        else
                        {
                            foreach (Process process in FindProcesses(item))
                            {
                                using (process)
                                {
                                    process.Kill();
                                    process.WaitForExit(10000);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Whatever could not be ended shows in the result below.
                    }
                }

                return !IsProcessesRunning();
            });
        }

        /// <summary>
        /// Leaves these processes running; their holders drop out of the cleanup.
        /// </summary>
        public Task Skip()
        {
            IsSkip = true;
            foreach (IProcessesBundleInfo info in Items)
            {
                info.Holder?.Skip();
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Completes once none of the processes runs any more or the bundle was skipped, or is
        /// cancelled through the token.
        /// </summary>
        public async Task Wait(CancellationToken token)
        {
            while (!IsSkip && IsProcessesRunning())
            {
                await Task.Delay(PollInterval, token).ConfigureAwait(false);
            }
        }

        private IEnumerable<IProcessItem> ProcessItems()
        {
            return Items.Where(info => info.Processes != null).SelectMany(info => info.Processes);
        }

        private static bool IsRunning(IProcessItem item)
        {
            try
            {
                if (item.Type == ProcessType.WindowsService)
                {
                    using (var service = new ServiceController(item.AppKey))
                    {
                        return service.Status != ServiceControllerStatus.Stopped;
                    }
                }

                Process[] processes = FindProcesses(item);
                foreach (Process process in processes)
                {
                    process.Dispose();
                }

                return processes.Length > 0;
            }
            catch (Exception)
            {
                // A service that is not installed, or a name that cannot be looked up, runs nothing.
                return false;
            }
        }

        private static Process[] FindProcesses(IProcessItem item)
        {
            return Process.GetProcessesByName(Path.GetFileNameWithoutExtension(item.AppKey));
        }
    }
}
