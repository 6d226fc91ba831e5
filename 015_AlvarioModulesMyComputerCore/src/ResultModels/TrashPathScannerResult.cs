/*
 * Stores the result for one scanned trash path: the remains found under it, and its own Count and
 * Size as running totals of those remains. Unlike the group results, it adds to Count and Size
 * directly rather than through AddScannerResultItem. It can also flatten all remains into one
 * sequence of files to clean.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Alvario.Modules.MyComputer.Core.ResultModels.FileResultModel;
using Alvario.Modules.MyComputer.Core.ScannerModels;
using TrashPath = Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashPath;

namespace Alvario.Modules.MyComputer.Core.ResultModels
{
    [DebuggerDisplay("Size = {Size}. Remains count = {TrashPathRemains.Count}. Directory = {TrashPath.DirectoryPath}. Action = {TrashPath.ActionKey}")]
    public class TrashPathScannerResult : ScannerResultItem
    {
        private readonly List<TrashPathRemain> trashPathRemains;

        #region Constructor
        public TrashPathScannerResult(TrashPathScannerModel trashPathScannerModel)
        {
            // Rejects a null model up front, so the TrashPath property can dereference it without
            // a check.
            var scannerModel = trashPathScannerModel ?? throw new ArgumentNullException(nameof(trashPathScannerModel));
            TrashPathScannerModel = scannerModel;
            trashPathRemains = new List<TrashPathRemain>();
        }
        #endregion
        #region Properties
        public TrashPathScannerModel TrashPathScannerModel { get; }
        public TrashPath TrashPath => TrashPathScannerModel.TrashPath;
        public ReadOnlyCollection<TrashPathRemain> TrashPathRemains => new ReadOnlyCollection<TrashPathRemain>(trashPathRemains);
        /// <summary>
        /// Back link to the owning data source result. This class never sets it.
        /// </summary>
        public TrashDataSourceScannerResult? HolderTrashDataSourceScannerResult { get; set; }
        #endregion
        #region Methods
        public void AddTrarshPathRemain(TrashPathRemain trashPathRemain)
        {
            // Totals grow by each remain's own figures. For example, remains of 3 files/1200 bytes
            // and 2 files/800 bytes add Count 5 and Size 2000 to whatever was there.
            Count += trashPathRemain.Count;
            Size += trashPathRemain.Size;
            trashPathRemains.Add(trashPathRemain);
        }

        public void AddTrashPathRemainsRange(ICollection<TrashPathRemain> trashPathRemainsRange)
        {
            // The range is enumerated once per sum and again to append. An empty range sums to
            // zero and leaves the totals unchanged.
            Count += trashPathRemainsRange.Sum(item => item.Count);
            Size += trashPathRemainsRange.Sum(item => item.Size);
            trashPathRemains.AddRange(trashPathRemainsRange);
        }
        #endregion

        /// <summary>
        /// Deferred: each remain's CleanFiles are concatenated in remain order when the result is
        /// enumerated, not when this method is called.
        /// </summary>
        public IEnumerable<FileModel> FlatCleanFiles()
        {
            return TrashPathRemains.SelectMany(item => item.CleanFiles);
        }
    }
}
