/*
 * Describes one process bundle for display, with its key, name, description and icon. It also
 * carries the list of its process items and a link to an IProcessesBundleHolder.
 */
using System.Collections.Generic;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;

namespace Alvario.Infrastructure.TerminationProcesses.MetaData.Interface
{
    public interface IProcessesBundleInfo
    {
        string BundleInfoKey { get; set; }
        string Description { get; set; }
        IProcessesBundleHolder Holder { get; set; }
        string IconData { get; set; }
        TrashItemIconType IconType { get; set; }
        string Name { get; set; }
        List<IProcessItem> Processes { get; set; }
    }
}
