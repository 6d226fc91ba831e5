/*
 * Exposes a named collection of process items and lets that holder be marked as skipped.
 */
using System.Collections.Generic;

namespace Alvario.Infrastructure.TerminationProcesses.MetaData.Interface
{
    public interface IProcessesBundleHolder
    {
        string Name { get; set; }
        ICollection<IProcessItem> Processes { get; }
        void Skip();
    }
}
