using System;
using System.Linq;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.ViewModel.TrashItem;

namespace Alvario.Modules.MyComputer.FlashScanner.InfectedItems.ViewModel
{
    /// <summary>
    /// The root of the result tree, built from a scan result: categories, their data sources,
    /// paths and the entries found.
    /// </summary>
    public class TrashHeaderResultViewModel : TrashItemViewModel
    {
        public TrashHeaderResultViewModel(ScannerResult scannerResult) : base(null, scannerResult, string.Empty, null)
        {
            foreach (var groupResult in scannerResult.TrashGroupScannerResults)
            {
                AddGroup(this, groupResult);
            }
        }

        /// <summary>
        /// A new result holding only the checked entries, with totals rolled up anew.
        /// </summary>
        public ScannerResult GetSelectedScannerResult()
        {
            var scannerResult = new ScannerResult();
            foreach (var groupResult in Children.Select(SelectGroup).Where(groupResult => groupResult.Count > 0))
            {
                scannerResult.AddTrashGroupScannerResult(groupResult);
            }
            return scannerResult;
        }

        private static void AddGroup(TrashItemViewModel parent, TrashGroupScannerResult groupResult)
        {
            var groupViewModel = new TrashItemViewModel(parent, groupResult, groupResult.TrashGroup.Name, groupResult.TrashGroup.TrashKey);
            foreach (var childResult in groupResult.TrashGroupScannerResults)
            {
                AddGroup(groupViewModel, childResult);
            }
            foreach (var dataSourceResult in groupResult.TrashDataSourceScannerResults)
            {
                var dataSourceViewModel = new TrashItemViewModel(groupViewModel, dataSourceResult, dataSourceResult.TrashDataSource.Name, null);
                foreach (var pathResult in dataSourceResult.TrashPathScannerResults)
                {
                    var directory = Environment.ExpandEnvironmentVariables(pathResult.TrashPath.DirectoryPath);
                    var pathViewModel = new TrashItemViewModel(dataSourceViewModel, pathResult, directory, directory);
                    foreach (var trashPathRemain in pathResult.TrashPathRemains)
                    {
                        _ = new TrashPathRemainViewModel(pathViewModel, trashPathRemain);
                    }
                }
            }
        }

        private static TrashGroupScannerResult SelectGroup(TrashItemViewModel groupViewModel)
        {
            var groupResult = new TrashGroupScannerResult(((TrashGroupScannerResult)groupViewModel.Result).TrashGroupScannerModel);
            foreach (var child in groupViewModel.Children)
            {
                if (child.Result is TrashGroupScannerResult)
                {
                    var childResult = SelectGroup(child);
                    if (childResult.Count > 0)
                    {
                        groupResult.AddTrashGroupScannerResult(childResult);
                    }
                    continue;
                }

                var dataSourceResult = new TrashDataSourceScannerResult(((TrashDataSourceScannerResult)child.Result).TrashDataSource);
                foreach (var pathViewModel in child.Children)
                {
                    var pathResult = new TrashPathScannerResult(((TrashPathScannerResult)pathViewModel.Result).TrashPathScannerModel);
                    pathResult.AddTrashPathRemainsRange(pathViewModel.Children.OfType<TrashPathRemainViewModel>()
                        .Where(remain => remain.IsChecked == true).Select(remain => remain.TrashPathRemain).ToList());
                    if (pathResult.Count > 0)
                    {
                        dataSourceResult.AddTrashPathScannerResult(pathResult);
                    }
                }
                if (dataSourceResult.Count > 0)
                {
                    groupResult.AddTrashDataSourceScannerResults(dataSourceResult);
                }
            }
            return groupResult;
        }
    }
}
