using System.Collections.Generic;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;

namespace Alvario.Infrastructure.TerminationProcesses.MetaData
{
    /// <summary>
    /// One bundle of processes to close, shown with its name and icon, linked to its holder.
    /// </summary>
    public class ProcessesBundleInfo : IProcessesBundleInfo
    {
        public string BundleInfoKey { get; set; }
        public string Description { get; set; }
        public IProcessesBundleHolder Holder { get; set; }
        public string IconData { get; set; }
        public TrashItemIconType IconType { get; set; }
        public string Name { get; set; }
        public List<IProcessItem> Processes { get; set; }
    }
}
