using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Alvario.Data.FlashScannerData.DAL;
using Alvario.Data.FlashScannerData.Entities;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using Alvario.Infrastructure.Scanner.Services;
using Alvario.Modules.MyComputer.Core.FlashScannerEvents;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.Core.ResultModels.FileResultModel;
using Alvario.Modules.MyComputer.Core.ScannerModels;
using Alvario.Modules.MyComputer.FlashScanner.Interfaces;

namespace Alvario.Modules.MyComputer.FlashScanner.Services
{
    /// <summary>
    /// Reads the categories, data sources and paths from the junk database and looks in each
    /// path: with DeleteFiles every file of the folder that matches the mask is one entry, with
    /// DeleteFilesRecursive each subfolder is one more entry holding the matching files under it.
    /// Ignored categories, folders and entries are passed over.
    /// </summary>
    public class FlashScannerService : IFlashScannerService
    {
        public const string DeleteFilesAction = "DeleteFiles";
        public const string DeleteFilesRecursiveAction = "DeleteFilesRecursive";

        private readonly IScannerIgnoreListController ignoreList;

        public FlashScannerService(IScannerIgnoreListController ignoreList)
        {
            this.ignoreList = ignoreList;
            DatabasePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FlashScannerData.db");
        }

        public event EventHandler<ProgressChangedEventArgs> ScanProgressChanged;
        public event EventHandler<ScannerProgressEventArgs> CurrentPathChanged;
        public event EventHandler<ScanSizeChangedEventArgs> ScanningSizeChanged;
        public event EventHandler<CleanerProgressChangedEventArgs> CleanProgressChanged;

        /// <summary>
        /// The junk database; created from the shipped script when the file does not exist.
        /// </summary>
        public string DatabasePath { get; set; }

        public void AddToIgnoreList(string item)
        {
            ignoreList.Add(item);
        }

        public Task<ScannerResult> Scan(IScannerInspector inspector)
        {
            return Task.Run(async () =>
            {
                List<TrashGroupEntity> groups;
                List<TrashDataSourceEntity> dataSources;
                List<TrashPathEntity> paths;
                using (var connection = FlashScannerDatabase.Open(DatabasePath))
                {
                    groups = new TrashGroupRepository(connection).GetAll().ToList();
                    dataSources = new TrashDataSourceRepository(connection).GetAll().ToList();
                    paths = new TrashPathRepository(connection).GetAll().ToList();
                }

                var scan = new ScanRun(this, inspector, groups, dataSources, paths);
                var scannerResult = new ScannerResult();
                foreach (var group in groups.Where(group => group.ParentId == null))
                {
                    var groupResult = await scan.ScanGroup(group, null);
                    if (groupResult?.Count > 0)
                    {
                        scannerResult.AddTrashGroupScannerResult(groupResult);
                    }
                }
                return scannerResult;
            });
        }

        public Task<CleanerResult> Clean(ScannerResult scannerResult, IScannerInspector inspector, bool isFakeClean)
        {
            return Task.Run(async () =>
            {
                var cleanerResult = new CleanerResult();
                var pathResults = scannerResult.TrashGroupScannerResults.SelectMany(GetTrashPathScannerResults).ToList();
                var totalCount = pathResults.Sum(pathResult => pathResult.Count);
                long doneCount = 0;
                foreach (var pathResult in pathResults)
                {
                    if (!await inspector.TokensState() || !await inspector.ProposeCleanSomething(pathResult.Size, pathResult.Count))
                    {
                        break;
                    }

                    CurrentPathChanged?.Invoke(this, new ScannerProgressEventArgs(Environment.ExpandEnvironmentVariables(pathResult.TrashPath.DirectoryPath)));
                    long sizeCleaned = 0;
                    foreach (var file in pathResult.FlatCleanFiles())
                    {
                        if (isFakeClean || DeleteFile(file, cleanerResult))
                        {
                            sizeCleaned += file.Size;
                            cleanerResult.Count++;
                        }
                    }
                    doneCount += pathResult.Count;
                    cleanerResult.Size += sizeCleaned;
                    CleanProgressChanged?.Invoke(this, new CleanerProgressChangedEventArgs(100.0 * doneCount / totalCount, sizeCleaned, cleanerResult.Size));
                }
                return cleanerResult;
            });
        }

        private static IEnumerable<TrashPathScannerResult> GetTrashPathScannerResults(TrashGroupScannerResult groupResult)
        {
            return groupResult.TrashDataSourceScannerResults.SelectMany(dataSourceResult => dataSourceResult.TrashPathScannerResults)
                .Concat(groupResult.TrashGroupScannerResults.SelectMany(GetTrashPathScannerResults));
        }

        /// <summary>
        /// A file already gone is neither cleaned nor failed; one that can't be deleted is listed
        /// in the result.
        /// </summary>
        private static bool DeleteFile(FileModel file, CleanerResult cleanerResult)
        {
            if (!File.Exists(file.FullName))
            {
                return false;
            }

            try
            {
                File.SetAttributes(file.FullName, FileAttributes.Normal);
                File.Delete(file.FullName);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                cleanerResult.FailedToDeleteFileModels.Add(file);
                return false;
            }
        }

        /// <summary>
        /// Files of a folder that match the mask; folders that can't be read are passed over.
        /// </summary>
        private static List<FileModel> GetFiles(string directory, string searchPattern, bool recursive)
        {
            var files = new List<FileModel>();
            try
            {
                files.AddRange(Directory.GetFiles(directory, searchPattern).Select(file => new FileModel(file, new FileInfo(file).Length)));
                if (recursive)
                {
                    foreach (var subdirectory in Directory.GetDirectories(directory))
                    {
                        files.AddRange(GetFiles(subdirectory, searchPattern, true));
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
            }
            return files;
        }

        /// <summary>
        /// One scan over the definitions read from the database.
        /// </summary>
        private sealed class ScanRun
        {
            private readonly FlashScannerService service;
            private readonly IScannerInspector inspector;
            private readonly List<TrashGroupEntity> groups;
            private readonly List<TrashDataSourceEntity> dataSources;
            private readonly List<TrashPathEntity> paths;
            private int scannedPathsCount;
            private long scannedSize;

            public ScanRun(FlashScannerService service, IScannerInspector inspector, List<TrashGroupEntity> groups,
                List<TrashDataSourceEntity> dataSources, List<TrashPathEntity> paths)
            {
                this.service = service;
                this.inspector = inspector;
                this.groups = groups;
                this.dataSources = dataSources;
                this.paths = paths;
            }

            /// <summary>
            /// Children are scanned whole before they are added, so the totals roll up complete.
            /// </summary>
            public async Task<TrashGroupScannerResult> ScanGroup(TrashGroupEntity groupEntity, TrashGroup parent)
            {
                if (service.ignoreList.IsIgnored(groupEntity.TrashKey))
                {
                    return null;
                }

                var trashGroup = new TrashGroup
                {
                    TrashKey = groupEntity.TrashKey,
                    Name = groupEntity.Name,
                    NameLocalizationKey = groupEntity.NameLocalizationKey,
                    Description = groupEntity.Description,
                    DescriptionLocalizationKey = groupEntity.DescriptionLocalizationKey,
                    IconData = groupEntity.IconData,
                    Parent = parent
                };
                var groupResult = new TrashGroupScannerResult(new TrashGroupScannerModel(trashGroup));
                foreach (var childEntity in groups.Where(group => group.ParentId == groupEntity.Id))
                {
                    var childResult = await ScanGroup(childEntity, trashGroup);
                    if (childResult?.Count > 0)
                    {
                        groupResult.AddTrashGroupScannerResult(childResult);
                    }
                }

                foreach (var dataSourceEntity in dataSources.Where(dataSource => dataSource.TrashGroupId == groupEntity.Id))
                {
                    var dataSourceResult = new TrashDataSourceScannerResult(new TrashDataSource
                    {
                        Name = dataSourceEntity.Name,
                        NameLocalizationKey = dataSourceEntity.NameLocalizationKey
                    });
                    foreach (var pathEntity in paths.Where(path => path.TrashDataSourceId == dataSourceEntity.Id))
                    {
                        if (!await inspector.TokensState())
                        {
                            break;
                        }

                        var pathResult = ScanPath(pathEntity);
                        if (pathResult.Count > 0)
                        {
                            dataSourceResult.AddTrashPathScannerResult(pathResult);
                        }
                        scannedPathsCount++;
                        service.ScanProgressChanged?.Invoke(service, new ProgressChangedEventArgs(100.0 * scannedPathsCount / paths.Count));
                    }
                    if (dataSourceResult.Count > 0)
                    {
                        groupResult.AddTrashDataSourceScannerResults(dataSourceResult);
                    }
                }
                return groupResult;
            }

            private TrashPathScannerResult ScanPath(TrashPathEntity pathEntity)
            {
                var trashPath = new TrashPath
                {
                    DirectoryPath = pathEntity.DirectoryPath,
                    ActionKey = pathEntity.ActionKey
                };
                var pathResult = new TrashPathScannerResult(new TrashPathScannerModel(trashPath));
                var directory = Environment.ExpandEnvironmentVariables(pathEntity.DirectoryPath);
                service.CurrentPathChanged?.Invoke(service, new ScannerProgressEventArgs(directory));
                if (service.ignoreList.IsIgnored(directory) || !Directory.Exists(directory))
                {
                    return pathResult;
                }

                var remains = GetFiles(directory, pathEntity.SearchPattern, false)
                    .Select(file => new TrashPathRemain(file.FullName, new[] { file }))
                    .ToList();
                if (pathEntity.ActionKey == DeleteFilesRecursiveAction)
                {
                    try
                    {
                        remains.AddRange(Directory.GetDirectories(directory)
                            .Select(subdirectory => new TrashPathRemain(subdirectory, GetFiles(subdirectory, pathEntity.SearchPattern, true))));
                    }
                    catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                    {
                    }
                }

                pathResult.AddTrashPathRemainsRange(remains.Where(remain => remain.Count > 0 && !service.ignoreList.IsIgnored(remain.FullName)).ToList());
                scannedSize += pathResult.Size;
                service.ScanningSizeChanged?.Invoke(service, new ScanSizeChangedEventArgs(scannedSize));
                return pathResult;
            }
        }
    }
}
