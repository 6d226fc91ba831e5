/*
 * Represents one trash group in the scan result tree and holds child group results and data source
 * results. Each addition or removal is passed to the base ScannerResultItem, and each added child
 * is linked back through HolderTrashGroupScannerResult. Callers reach the child lists only as
 * read-only views, so changes must go through the Add and Remove methods to keep the base
 * bookkeeping and the lists in step.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Modules.MyComputer.Core.ScannerModels;
using TrashGroup = Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashGroup;

namespace Alvario.Modules.MyComputer.Core.ResultModels
{
    [DebuggerDisplay("{TrashGroup.TrashKey}. Size = {Size}. Count = {Count}")]
    public class TrashGroupScannerResult : ScannerResultItem
    {
        private readonly List<TrashGroupScannerResult> trashGroupScannerResults;
        private readonly List<TrashDataSourceScannerResult> trashDataSourceScannerResults;
        public TrashGroupScannerResult(TrashGroupScannerModel trashGroupScannerModel)
        {
            TrashGroupScannerModel = trashGroupScannerModel;
            trashGroupScannerResults = new List<TrashGroupScannerResult>();
            trashDataSourceScannerResults = new List<TrashDataSourceScannerResult>();
        }

        public TrashGroupScannerModel TrashGroupScannerModel { get; }
        public TrashGroup TrashGroup => TrashGroupScannerModel.TrashGroup;
        /// <summary>
        /// Set by a parent group's AddTrashGroupScannerResult. It stays null for groups added
        /// directly to ScannerResult.
        /// </summary>
        public TrashGroupScannerResult? HolderTrashGroupScannerResult { get; set; }
        public ReadOnlyCollection<TrashGroupScannerResult> TrashGroupScannerResults => new ReadOnlyCollection<TrashGroupScannerResult>(trashGroupScannerResults);
        public ReadOnlyCollection<TrashDataSourceScannerResult> TrashDataSourceScannerResults => new ReadOnlyCollection<TrashDataSourceScannerResult>(trashDataSourceScannerResults);
        /// <summary>
        /// The base is updated first, then the child is stored and given this group as its holder.
        /// </summary>
        public void AddTrashGroupScannerResult(TrashGroupScannerResult trashGroupScannerResult)
        {
            AddScannerResultItem(trashGroupScannerResult);
            trashGroupScannerResults.Add(trashGroupScannerResult);
            trashGroupScannerResult.HolderTrashGroupScannerResult = this;
        }
        /// <summary>
        /// Data source children get the same back link, through their own
        /// HolderTrashGroupScannerResult.
        /// </summary>
        public void AddTrashDataSourceScannerResults(TrashDataSourceScannerResult trashDataSourceScannerResult)
        {
            AddScannerResultItem(trashDataSourceScannerResult);
            trashDataSourceScannerResults.Add(trashDataSourceScannerResult);
            trashDataSourceScannerResult.HolderTrashGroupScannerResult = this;
        }
        public void RemoveTrashGroupScannerResult(TrashGroupScannerResult trashGroupScannerResult)
        {
            // Calls the base before the list. The removed child's HolderTrashGroupScannerResult is
            // left pointing at this group.
            RemoveScannerResultItem(trashGroupScannerResult);
            var removeResult = trashGroupScannerResults.Remove(trashGroupScannerResult);
        }
        public void RemoveTrashDataSourceScannerResults(TrashDataSourceScannerResult trashDataSourceScannerResult)
        {
            // Calls the base, then the list, in the same order as group removal, and leaves the
            // data source's holder link as it is.
            RemoveScannerResultItem(trashDataSourceScannerResult);
            var removeResult = trashDataSourceScannerResults.Remove(trashDataSourceScannerResult);
        }

    }
}
