/*
 * Describes a named group of process bundles with an icon. Callers can check whether its processes
 * are running, wait for them with a cancellation token, skip the group, or force-quit it and get
 * back a success flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using System.Threading;
using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;

namespace Alvario.Infrastructure.TerminationProcesses
{
    public interface IProcessesBundleKeeper
    {
        string IconData { get; set; }
        TrashItemIconType IconType { get; set; }
        bool IsSkip { get; }
        IList<IProcessesBundleInfo> Items { get; }
        string Name { get; set; }
        Task<bool> ForceQuit();
        bool IsProcessesRunning();
        Task Skip();
        Task Wait(CancellationToken token);
    }
}
