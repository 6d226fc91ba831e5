/*
 * One process entry: its name, an app key, and the ProcessType kind it belongs to.
 */
using Alvario.Infrastructure.TerminationProcesses.Enums;

namespace Alvario.Infrastructure.TerminationProcesses.MetaData.Interface
{
    public interface IProcessItem
    {
        string AppKey { get; set; }
        string Name { get; set; }
        ProcessType Type { get; set; }
    }
}
