/*
 * Keeps a list of paths to delete and turns it, through a filtering pass and then a sizing pass,
 * into a path-to-size map with a running byte total. Analyze rebuilds every result from the whole
 * list. AnalyzeNewItems handles only entries appended since LastAnalyzedCount and adds to the
 * existing results. AnalyzeRecycle instead totals the recycle bins of fixed drives. Rejected
 * entries are removed from the list itself, so after Analyze the list and ToDelete hold the same
 * paths, and refused ones are recorded in Forbidden or ForbiddenAccessDenied. Sizes come from
 * GetItemSize and ComputeDirectorySize; called without a ResultInfo, the latter returns a negative
 * value for a directory tree it could not read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Threading;
using Alvario.Common.Helper.RecycleBin;
using Common.Extensions;

namespace Common.FileRemover
{
    /// <summary>
    /// The list entries are the paths themselves, and the analyze methods remove rejected ones from
    /// it in place.
    /// </summary>
    public class DeleteList : List<string>
    {
        public DeleteList()
        {
            ToDelete = new Dictionary<string, long>();
            Forbidden = new List<string>();
            ForbiddenAccessDenied = new List<string>();
        }

        /// <summary>
        /// Entries refused by the path rules: forbidden folders or files, the direct contents of
        /// certain folders, or the running program's own file name. Forbidden extensions and
        /// wildcards are dropped without being recorded here.
        /// </summary>
        public List<string> Forbidden { get; }
        /// <summary>
        /// Entries whose directory size came back negative, meaning some level of the tree could
        /// not be enumerated; they are also removed from the list.
        /// </summary>
        public List<string> ForbiddenAccessDenied { get; }

        /// <summary>
        /// Number of leading list entries already analyzed. AnalyzeNewItems starts at this index,
        /// and each pass sets it to the surviving Count, or 0 when Analyze or AnalyzeRecycle finds
        /// nothing.
        /// </summary>
        public int LastAnalyzedCount { get; set; }

        /// <summary>
        /// Maps each accepted path to its size in bytes; the default comparer makes keys
        /// case-sensitive. AnalyzeRecycle stores 0 for every entry.
        /// </summary>
        public Dictionary<string, long> ToDelete { get; }

        /// <summary>
        /// The sum of the sizes in ToDelete after Analyze or AnalyzeNewItems, but the recycle-bin
        /// byte total after AnalyzeRecycle.
        /// </summary>
        public long TotalSize { get; set; }

        /// <summary>
        /// Sums the files at this level, then recurses into subdirectories. Without a ResultInfo, a
        /// failure is reported as -1 at the level whose enumeration threw and as -2 at each level
        /// above it, so callers only test for less than zero. With a ResultInfo, the catches return
        /// the partial sum instead, and each file's size is also added to DeletedSum.
        /// </summary>
        public static long ComputeDirectorySize(DirectoryInfo info, ResultInfo resultInfo)
        {
            var filesSize = 0L;

            try
            {
                foreach (var file in info.EnumerateFiles())
                {
                    var length = GetItemSize(file.FullName);
                    filesSize += length;

                    // Dispatcher.Invoke runs the increment synchronously on the dispatcher's
                    // thread, so DeletedSum is only changed there and this loop waits for each
                    // update.
                    if (resultInfo != null)
                        resultInfo.Dispatcher.Invoke(
                            DispatcherPriority.Normal,
                            new ThreadStart(() => resultInfo.DeletedSum += length));
                }
            }
            catch
            {
                // An exception mid-loop keeps the files summed so far only when progress is being
                // reported; otherwise -1 marks this directory as unreadable.
                return resultInfo == null ? -1 : filesSize;
            }

            try
            {
                foreach (var directory in info.EnumerateDirectories())
                {
                    var length = ComputeDirectorySize(directory, resultInfo);

                    // A -1 from a deeper level becomes -2 here and stays -2 at every level above
                    // it, so the failure reaches the top call.
                    if (length < 0)
                        return -2;

                    filesSize += length;
                }
            }
            catch
            {
                return resultInfo == null ? -1 : filesSize;
            }

            return filesSize;
        }

        /// <summary>
        /// Returns true only when the name contains a segment matching the 'S-' pattern and the
        /// path, with that segment replaced by the '\$R' text, is neither a valid file nor a
        /// directory. Names without such a segment give false. The pattern needs single digits in
        /// the first two fields, but the last four fields may be empty.
        /// </summary>
        public static bool FindIFileInRecycleBin(string FileName)
        {
            var target = @"S-\d-\d-\d*-\d*-\d*-\d*";
            if (Regex.Match(FileName, target).Success)
            {
                var replacement = @"\$R";
                var path = FileName;
                path = Regex.Replace(path, target, replacement);
                path = path.Replace(@"\$RRecycle.Bin", @"\$Recycle.Bin");
                if (!new FileInfo(path).IsValid() && !path.IsDirectoryItem())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The dollar sign is escaped, so this matches the literal text '$R' anywhere in the name,
        /// case-sensitively.
        /// </summary>
        public static bool FindRFileInRecycleBin(string FileName)
        {
            var pattern = @"\$R";
            if (Regex.Match(FileName, pattern).Success) return true;
            return false;
        }

        /// <summary>
        /// Returns 0 when nothing valid is found at the path. A valid directory is summed
        /// recursively. A file item that is not a wildcard is looked up at the path rewritten in
        /// the same way as FindIFileInRecycleBin. Anything else is read as a plain file. There is
        /// no catch here, so enumeration errors reach the caller; ComputeDirectorySize makes its
        /// calls inside try blocks.
        /// </summary>
        public static long GetItemSize(string path)
        {
            long size = 0;
            var directory = new DirectoryInfo(path);

            if (directory.IsValid())
            {
                foreach (var systemFile in directory.EnumerateFiles("*"))
                {
                    size += systemFile.GetLength();
                }

                foreach (var systemDirectory in directory.EnumerateDirectories())
                {
                    size += GetItemSize(systemDirectory.FullName);
                }
            }
            else
            {
                if (path.IsFileItem())
                {
                    // Wildcard file items are left at size 0.
                    if (!path.IsFileSystemWildcard())
                    {
                        var target = @"S-\d-\d-\d*-\d*-\d*-\d*";
                        var replacement = @"\$R";
                        var rewrittenPath = path;
                        rewrittenPath = Regex.Replace(rewrittenPath, target, replacement);
                        rewrittenPath = rewrittenPath.Replace(@"\$RRecycle.Bin", @"\$Recycle.Bin");
                        // If no segment matched, the rewritten path equals the original; if it
                        // names a directory, its contents are summed as in the first branch.
                        if (rewrittenPath.IsDirectoryItem())
                        {
                            directory = new DirectoryInfo(rewrittenPath);

                            if (directory.IsValid())
                            {
                                foreach (var systemFile in directory.EnumerateFiles("*"))
                                {
                                    size += systemFile.GetLength();
                                }

                                foreach (var systemDirectory in directory.EnumerateDirectories())
                                {
                                    size += GetItemSize(systemDirectory.FullName);
                                }
                            }
                        }
                        else
                        {
                            var info = new FileInfo(rewrittenPath);
                            if (info.IsValid())
                                size = info.GetLength();
                        }
                    }
                }
                else
                {
                    var info = new FileInfo(path);
                    if (info.IsValid())
                        size = info.GetLength();
                }
            }

            return size;
        }

        /// <summary>
        /// Resets all results and sets TotalSize to the combined size reported for the recycle bins
        /// of the fixed drives. Then it records each list entry with size 0, without filtering it.
        /// Returns false with LastAnalyzedCount 0 when the list is empty, even if the bins hold
        /// data.
        /// </summary>
        public bool AnalyzeRecycle()
        {
            Forbidden.Clear();
            ForbiddenAccessDenied.Clear();

            TotalSize = 0;
            ToDelete.Clear();

            var drivesToDelete = GetRecycleBinDirectories();
            long length = 0;
            long itemsCount = 0;

            foreach (var item in drivesToDelete)
            {
                // length is declared once outside the loop and passed by ref; TotalSize adds
                // whatever value it holds after each query.
                RecycleBinInfo.Query(item, ref length, ref itemsCount);
                TotalSize += length;
            }

            for (var i = 0; i < Count; i++)
            {
                // The indexer overwrites rather than throwing, so a path listed twice gets one key
                // while the list keeps both copies.
                ToDelete[this[i]] = 0;
            }

            if (Count == 0)
            {
                LastAnalyzedCount = 0;
                return false; // удалять нет уже нет файлов
            }

            LastAnalyzedCount = Count;

            return true;
        }

        /// <summary>
        /// Rebuilds the results from the whole list in two passes. The first drops entries that
        /// break a rule. The second sizes the survivors and drops unreadable directories and
        /// repeats. Returns true when at least one entry is left to delete.
        /// </summary>
        public bool Analyze()
        {
            Forbidden.Clear();
            ForbiddenAccessDenied.Clear();

            TotalSize = 0;
            ToDelete.Clear();

            for (var i = 0; i < Count; i++)
            {
                // After RemoveAt and i--, this[i] is the previous entry, or index -1, so this flag
                // keeps the later checks from running on it.
                var delete = false;

                // Entries with a forbidden extension or a wildcard are removed without being
                // recorded in Forbidden.
                if (this[i].HasForbiddenExtension())
                {
                    RemoveAt(i);
                    i--;
                    delete = true;
                }

                if (!delete)
                {
                    if (this[i].IsFileSystemWildcard())
                    {
                        RemoveAt(i);
                        i--;
                        delete = true;
                    }
                }

                if (!delete)
                {
                    foreach (var dir in DeleteListInfo.ForbiddenDirectories)
                    {
                        // This is an exact match, ignoring case. A path directly inside a folder
                        // of ForbiddenDirectoriesToDeleteIn is caught by the check below.
                        if (string.Compare(this[i], dir, true) == 0)
                        {
                            Forbidden.Add(this[i]);
                            RemoveAt(i);
                            i--;
                            delete = true;
                            break;
                        }
                    }
                }

                if (!delete)
                {
                    foreach (var forbiddenFile in DeleteListInfo.ForbiddenFiles)
                    {
                        if (string.Compare(this[i], forbiddenFile, true) == 0)
                        {
                            Forbidden.Add(this[i]);
                            RemoveAt(i);
                            i--;
                            delete = true;
                            break;
                        }
                    }
                }

                if (!delete)
                {
                    foreach (var dir in DeleteListInfo.ForbiddenDirectoriesToDeleteIn)
                    {
                        // The folder itself and what lies directly in it are refused; deeper
                        // paths are not.
                        if (this[i].IsFolderOrDirectlyIn(dir))
                        {
                            Forbidden.Add(this[i]);
                            RemoveAt(i);
                            i--;
                            delete = true;
                            break;
                        }
                    }
                }

                if (!delete)
                {
                    // This is an ordinal, case-sensitive comparison of file names only, so a file
                    // of the same name in any folder is refused too. It is the last check, so no
                    // flag is set.
                    if (this[i].GetFileName() == Assembly.GetEntryAssembly().Location.GetFileName())
                    {
                        Forbidden.Add(this[i]);
                        RemoveAt(i);
                        i--;
                    }
                }
            }

            if (Count == 0)
            {
                LastAnalyzedCount = 0;
                return false; // удалять нет уже нет файлов
            }

            // For example, take a 100-byte file path listed twice and an unreadable folder. The
            // first copy adds 100, the repeat is removed, and the folder's negative size moves it
            // to ForbiddenAccessDenied. Count ends at 1 and TotalSize at 100.
            for (var i = 0; i < Count; i++)
            {
                var deletePath = this[i];
                long length = 0;

                if (deletePath.IsFileItem())
                    length = GetItemSize(deletePath);

                // A path that counts as both a file item and a directory item ends up with the
                // directory size, since this check runs second. A path that is neither keeps size
                // 0 and is still added.
                if (deletePath.IsDirectoryItem())
                    length = ComputeDirectorySize(new DirectoryInfo(deletePath), null);

                if (length < 0)
                {
                    ForbiddenAccessDenied.Add(deletePath);
                    RemoveAt(i);
                    i--;
                }
                else if (ToDelete.ContainsKey(deletePath))
                {
                    RemoveAt(i);
                    i--;
                }
                else
                {
                    TotalSize += length;
                    // Keys compare case-sensitively, so a path listed twice with the same spelling
                    // is dropped above as a repeat.
                    ToDelete.Add(deletePath, length);
                }
            }

            if (Count == 0)
            {
                LastAnalyzedCount = 0;
                return false; // удалять нет уже нет файлов
            }

            LastAnalyzedCount = Count;

            return true;
        }

        /// <summary>
        /// Handles only entries from LastAnalyzedCount on, keeping earlier results and adding to
        /// Forbidden, ForbiddenAccessDenied, ToDelete and TotalSize. Unlike Analyze, it applies
        /// neither the forbidden-extension check nor the wildcard check, and it sizes files with
        /// TryGetLength instead of GetItemSize.
        /// </summary>
        public bool AnalyzeNewItems()
        {
            // If LastAnalyzedCount already exceeds Count, the loop is skipped and the check below
            // returns false. After a removal, i may drop to LastAnalyzedCount - 1, an already
            // analyzed entry, which the delete flag keeps out of the later checks.
            for (var i = LastAnalyzedCount; i < Count; i++)
            {
                var delete = false;

                foreach (var dir in DeleteListInfo.ForbiddenDirectories)
                {
                    if (string.Compare(this[i], dir, true) == 0)
                    {
                        Forbidden.Add(this[i]);
                        RemoveAt(i);
                        i--;
                        delete = true;
                        break;
                    }
                }

                if (!delete)
                {
                    foreach (var forbiddenFile in DeleteListInfo.ForbiddenFiles)
                    {
                        if (string.Compare(this[i], forbiddenFile, true) == 0)
                        {
                            Forbidden.Add(this[i]);
                            RemoveAt(i);
                            i--;
                            delete = true;
                            break;
                        }
                    }
                }

                if (!delete)
                {
                    foreach (var dir in DeleteListInfo.ForbiddenDirectoriesToDeleteIn)
                    {
                        if (this[i].IsFolderOrDirectlyIn(dir))
                        {
                            Forbidden.Add(this[i]);
                            RemoveAt(i);
                            i--;
                            delete = true;
                            break;
                        }
                    }
                }

                if (!delete)
                {
                    if (this[i].GetFileName() == Assembly.GetEntryAssembly().Location.GetFileName())
                    {
                        Forbidden.Add(this[i]);
                        RemoveAt(i);
                        i--;
                    }
                }
            }

            // For example, with LastAnalyzedCount 3 and Count 5, one forbidden new entry leaves
            // Count at 4. Sizing then runs on index 3 only, and if that entry is accepted,
            // LastAnalyzedCount becomes 4.
            if (Count <= LastAnalyzedCount)
            {
                LastAnalyzedCount = Count;
                return false; // удалять нет уже нет файлов
            }

            for (var i = LastAnalyzedCount; i < Count; i++)
            {
                var deletePath = this[i];
                long length = 0;

                if (deletePath.IsFileItem())
                    length = new FileInfo(deletePath).TryGetLength();

                if (deletePath.IsDirectoryItem())
                    length = ComputeDirectorySize(new DirectoryInfo(deletePath), null);

                if (length < 0)
                {
                    ForbiddenAccessDenied.Add(deletePath);
                    RemoveAt(i);
                    i--;
                }
                else if (ToDelete.ContainsKey(deletePath))
                {
                    RemoveAt(i);
                    i--;
                }
                else
                {
                    TotalSize += length;
                    ToDelete.Add(deletePath, length);
                }
            }

            if (Count <= LastAnalyzedCount)
            {
                LastAnalyzedCount = Count;
                return false; // удалять нет уже нет файлов
            }

            LastAnalyzedCount = Count;

            return true;
        }

        /// <summary>
        /// Returns the root names of fixed drives only, such as 'C:\', or an empty list if the
        /// drive query throws. It is virtual, so a derived class can return other directories.
        /// </summary>
        public virtual IEnumerable<string> GetRecycleBinDirectories()
        {
            var retVal = new List<string>();

            DriveInfo[] allDrives;

            try
            {
                allDrives = DriveInfo.GetDrives();
            }
            catch (Exception)
            {
                return retVal;
            }

            retVal.AddRange(
                allDrives
                    .Where(drive => drive.DriveType == DriveType.Fixed)
                    .Select(drive => drive.Name));
            return retVal;
        }
    }
}
