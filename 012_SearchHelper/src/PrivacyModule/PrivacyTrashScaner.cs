using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using SearchHelper.PrivacyFinder;

namespace SearchHelper.PrivacyModule
{
    /// <summary>
    /// Turns a search pattern into the traces that exist now. A path pattern may hold environment
    /// variables, and its parts the wildcards * and ?: a folder that it names gives the files and
    /// folders in it (the folder itself stays), a file gives itself. A registry pattern names one
    /// key with its hive. A pattern that names nothing gives nothing.
    /// </summary>
    public class PrivacyTrashScaner
    {
        private static readonly char[] Separators = { '\\', '/' };

        /// <summary>
        /// With CheckAccess, a file that cannot be opened for writing, as one in use, is left out.
        /// </summary>
        public List<PrivacyTrashItem> GetPathPrivacyTrashItems(PrivacySearchPattern searchPattern, CancellationToken cancellationToken)
        {
            var result = new List<PrivacyTrashItem>();

            foreach (string path in ExpandPath(Environment.ExpandEnvironmentVariables(searchPattern.Pattern)))
            {
                cancellationToken.ThrowIfCancellationRequested();

                if (Directory.Exists(path))
                {
                    foreach (string file in List(() => Directory.GetFiles(path)))
                        AddFile(result, file, searchPattern.CheckAccess);

                    foreach (string folder in List(() => Directory.GetDirectories(path)))
                        result.Add(new PrivacyTrashItem(new FolderPrivacyTrashItem(folder)));
                }
                else
                {
                    AddFile(result, path, searchPattern.CheckAccess);
                }
            }

            return result;
        }

        public List<PrivacyTrashItem> GetRegistryPrivacyTrashItems(PrivacySearchPattern searchPattern)
        {
            var result = new List<PrivacyTrashItem>();
            string[] parts = searchPattern.Pattern.Split(new[] { '\\' }, 2);
            RegistryKey hive = RemovingHelper.GetHive(parts[0]);

            if (hive != null && parts.Length == 2)
            {
                using (RegistryKey key = hive.OpenSubKey(parts[1]))
                {
                    if (key != null)
                        result.Add(new PrivacyTrashItem(new RegistryPrivacyTrashItem(searchPattern.Pattern)));
                }
            }

            return result;
        }

        /// <summary>
        /// Every existing path that the pattern names; parts with wildcards are matched against
        /// what each folder holds. A pattern without a root names nothing.
        /// </summary>
        private static IEnumerable<string> ExpandPath(string pattern)
        {
            // A pattern with characters that no path may hold names nothing.
            try
            {
                string root = Path.GetPathRoot(pattern);

                if (string.IsNullOrEmpty(root))
                    return Enumerable.Empty<string>();

                List<string> paths = new List<string> { root };
                string[] parts = pattern.Substring(root.Length).Split(Separators, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < parts.Length; i++)
                {
                    string part = parts[i];
                    bool isLast = i == parts.Length - 1;

                    if (part.IndexOfAny(new[] { '*', '?' }) < 0)
                        paths = paths.Select(path => Path.Combine(path, part)).ToList();
                    else if (isLast)
                        paths = paths.SelectMany(path => List(() => Directory.GetFileSystemEntries(path, part))).ToList();
                    else
                        paths = paths.SelectMany(path => List(() => Directory.GetDirectories(path, part))).ToList();
                }

                return paths.Where(path => File.Exists(path) || Directory.Exists(path)).ToList();
            }
            catch (ArgumentException)
            {
                return Enumerable.Empty<string>();
            }
        }

        private static void AddFile(List<PrivacyTrashItem> result, string path, bool checkAccess)
        {
            if (File.Exists(path) && (!checkAccess || CanWrite(path)))
                result.Add(new PrivacyTrashItem(new FilePrivacyTrashItem(path)));
        }

        private static bool CanWrite(string path)
        {
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A folder that is missing or cannot be read holds nothing.
        /// </summary>
        private static string[] List(Func<string[]> list)
        {
            try
            {
                return list();
            }
            catch (Exception)
            {
                return new string[0];
            }
        }
    }
}
