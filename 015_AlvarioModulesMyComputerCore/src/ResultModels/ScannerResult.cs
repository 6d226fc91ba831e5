/*
 * Forms the root of a scan result tree and holds the top-level trash group results. Each added
 * group is first passed to the base AddScannerResultItem and then kept in its own list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace Alvario.Modules.MyComputer.Core.ResultModels
{
    [DebuggerDisplay("Size = {Size}. Count = {Count}")]
    public class ScannerResult : ScannerResultItem
    {
        private readonly List<TrashGroupScannerResult> trashGroupScannerResults;

        public ScannerResult()
        {
            trashGroupScannerResults = new List<TrashGroupScannerResult>();
        }

        /// <summary>
        /// Each read wraps the live list in a new read-only view, so callers see later additions
        /// but cannot add items themselves.
        /// </summary>
        public ReadOnlyCollection<TrashGroupScannerResult> TrashGroupScannerResults => new ReadOnlyCollection<TrashGroupScannerResult>(trashGroupScannerResults);
        public void AddTrashGroupScannerResult(TrashGroupScannerResult trashGroupScannerResult)
        {
            // Unlike TrashGroupScannerResult, this does not set HolderTrashGroupScannerResult, so
            // top-level groups keep a null holder.
            AddScannerResultItem(trashGroupScannerResult);
            trashGroupScannerResults.Add(trashGroupScannerResult);
        }
    }
}
