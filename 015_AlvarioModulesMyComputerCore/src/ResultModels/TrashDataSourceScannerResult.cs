using System.Collections.Generic;
using System.Collections.ObjectModel;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;

namespace Alvario.Modules.MyComputer.Core.ResultModels
{
    /// <summary>
    /// The paths of one data source inside a category; totals roll up as paths are added.
    /// </summary>
    public class TrashDataSourceScannerResult : ScannerResultItem
    {
        private readonly List<TrashPathScannerResult> trashPathScannerResults;

        public TrashDataSourceScannerResult(TrashDataSource trashDataSource)
        {
            TrashDataSource = trashDataSource;
            trashPathScannerResults = new List<TrashPathScannerResult>();
        }

        public TrashDataSource TrashDataSource { get; }
        public TrashGroupScannerResult? HolderTrashGroupScannerResult { get; set; }
        public ReadOnlyCollection<TrashPathScannerResult> TrashPathScannerResults => new ReadOnlyCollection<TrashPathScannerResult>(trashPathScannerResults);

        public void AddTrashPathScannerResult(TrashPathScannerResult trashPathScannerResult)
        {
            AddScannerResultItem(trashPathScannerResult);
            trashPathScannerResults.Add(trashPathScannerResult);
            trashPathScannerResult.HolderTrashDataSourceScannerResult = this;
        }
    }
}
