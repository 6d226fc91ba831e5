using Alvario.Infrastructure.TerminationProcesses.Enums;
using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;

namespace Alvario.Infrastructure.TerminationProcesses.MetaData
{
    /// <summary>
    /// A process that must be closed before a clean: the application's name and the process
    /// name, read as its Type says.
    /// </summary>
    public class ProcessItem : IProcessItem
    {
        public ProcessItem(string name, string appKey, ProcessType type)
        {
            Name = name;
            AppKey = appKey;
            Type = type;
        }

        public string AppKey { get; set; }
        public string Name { get; set; }
        public ProcessType Type { get; set; }
    }
}
