using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;

namespace Alvario.Common.Helper
{
    /// <summary>
    /// File system helpers shared by the scanners, the cleaner service and the settings files.
    /// </summary>
    public static class FileIOHelper
    {
        /// <summary>
        /// Raised with each path a scan moves on to.
        /// </summary>
        public static event Action<string> ScanPathChanged;

        public static void ScanPathChange(string path)
        {
            ScanPathChanged?.Invoke(path);
        }

        /// <summary>
        /// Gives everyone full control of the file or folder, so the service and the program,
        /// running as different users, can both use it. Failures are ignored.
        /// </summary>
        public static void GrantFileAcess(string path)
        {
            try
            {
                var rule = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, AccessControlType.Allow);
                if (Directory.Exists(path))
                {
                    var security = Directory.GetAccessControl(path);
                    security.AddAccessRule(new FileSystemAccessRule(rule.IdentityReference, FileSystemRights.FullControl,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
                    Directory.SetAccessControl(path, security);
                }
                else if (File.Exists(path))
                {
                    var security = File.GetAccessControl(path);
                    security.AddAccessRule(rule);
                    File.SetAccessControl(path, security);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// True when the file can be opened for reading and writing with no one else sharing it,
        /// i.e. nothing holds it open. Errors give false, or are thrown when throwOnError is set.
        /// </summary>
        public static bool CanGetFullAccess(string path, bool throwOnError)
        {
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    return true;
            }
            catch
            {
                if (throwOnError)
                    throw;
                return false;
            }
        }

        /// <summary>
        /// Deletes the file, read-only or not; true when it is gone.
        /// </summary>
        public static bool DeleteFile(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.SetAttributes(path, FileAttributes.Normal);
                    File.Delete(path);
                }
                return !File.Exists(path);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the folder, with its content when recursive; true when it is gone.
        /// </summary>
        public static bool DeleteDirectory(string path, bool recursive)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    if (recursive)
                        foreach (var file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                            File.SetAttributes(file, FileAttributes.Normal);
                    Directory.Delete(path, recursive);
                }
                return !Directory.Exists(path);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Walks the folder and, unless topDirectoryOnly, its subfolders (links to other folders
        /// are not followed), handing each folder's subfolders and its files that match the
        /// pattern to the callbacks. With checkAccess, files that something holds open are left
        /// out. Folders that cannot be read are skipped.
        /// </summary>
        public static void FindAllFileSystemEntries(DirectoryInfo directory, string searchPattern,
            Action<List<DirectoryInfo>> directoriesFound, Action<List<FileInfo>> filesFound,
            bool checkAccess, bool topDirectoryOnly)
        {
            List<DirectoryInfo> subdirectories;
            try
            {
                var files = directory.GetFiles(searchPattern).Where(file => !checkAccess || CanGetFullAccess(file.FullName, false)).ToList();
                subdirectories = directory.GetDirectories().Where(dir => (dir.Attributes & FileAttributes.ReparsePoint) == 0).ToList();
                filesFound?.Invoke(files);
                directoriesFound?.Invoke(subdirectories);
            }
            catch (Exception e) when (e is UnauthorizedAccessException || e is IOException || e is System.Security.SecurityException)
            {
                return;
            }
            if (topDirectoryOnly)
                return;
            foreach (var subdirectory in subdirectories)
                FindAllFileSystemEntries(subdirectory, searchPattern, directoriesFound, filesFound, checkAccess, false);
        }

        /// <summary>
        /// Adds the matching files of the folder tree to the list, one folder at a time under the
        /// list's lock, and signals filesAdded after each folder that added any, so a consumer can
        /// take them while the walk goes on.
        /// </summary>
        public static void FillListWithFileInfos(ref List<FileInfo> list, DirectoryInfo directory, string searchPattern,
            EventWaitHandle filesAdded, bool checkAccess, bool topDirectoryOnly)
        {
            var target = list;
            FindAllFileSystemEntries(directory, searchPattern, null, files =>
            {
                if (files.Count == 0)
                    return;
                lock (target)
                    target.AddRange(files);
                filesAdded?.Set();
            }, checkAccess, topDirectoryOnly);
        }

        /// <summary>
        /// The recycle bin's own bookkeeping files (its folder settings, its index and the "$I"
        /// files that describe each deleted item), which are no deleted content.
        /// </summary>
        public static bool IsIgnoredFile(string path)
        {
            var name = Path.GetFileName(path);
            return string.Equals(name, "desktop.ini", StringComparison.OrdinalIgnoreCase)
                   || string.Equals(name, "INFO2", StringComparison.OrdinalIgnoreCase)
                   || name.StartsWith("$I", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The path with each folder under the display name Windows shows for it, e.g. a "Users"
        /// folder under its translated name, as its desktop.ini names it. Folders without one keep
        /// their own name.
        /// </summary>
        public static string GenerateLocalizedPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return path;
            var root = Path.GetPathRoot(path) ?? string.Empty;
            var result = root;
            var current = root;
            foreach (var part in path.Substring(root.Length).Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
            {
                current = Path.Combine(current, part);
                result = Path.Combine(result, GetLocalizedName(current) ?? part);
            }
            return result;
        }

        private static string GetLocalizedName(string folder)
        {
            try
            {
                var ini = Path.Combine(folder, "desktop.ini");
                if (!File.Exists(ini))
                    return null;
                var line = File.ReadAllLines(ini).FirstOrDefault(l => l.TrimStart().StartsWith("LocalizedResourceName", StringComparison.OrdinalIgnoreCase));
                var resource = line?.Substring(line.IndexOf('=') + 1).Trim();
                if (string.IsNullOrEmpty(resource))
                    return null;
                if (!resource.StartsWith("@"))
                    return resource;
                var name = new StringBuilder(260);
                return SHLoadIndirectString(Environment.ExpandEnvironmentVariables(resource), name, name.Capacity, IntPtr.Zero) == 0 ? name.ToString() : null;
            }
            catch
            {
                return null;
            }
        }

        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        private static extern int SHLoadIndirectString(string source, StringBuilder outBuf, int outBufSize, IntPtr reserved);
    }
}
