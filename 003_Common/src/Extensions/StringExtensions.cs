using System.IO;
using System.Linq;

namespace Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Extensions of files the system cannot run without (drivers, the page and hibernation
        /// files), which are never deleted.
        /// </summary>
        private static readonly string[] ForbiddenExtensions = { ".sys" };

        /// <summary>
        /// Drops control characters, NUL among them, and double quotes from text read from the
        /// registry, and trims it.
        /// </summary>
        public static string CleanText(this string text)
        {
            return new string(text.Where(c => !char.IsControl(c) && c != '"').ToArray()).Trim();
        }

        public static string GetFileName(this string path)
        {
            return Path.GetFileName(path);
        }

        public static bool HasForbiddenExtension(this string path)
        {
            var extension = Path.GetExtension(path);
            return ForbiddenExtensions.Any(forbidden => string.Equals(forbidden, extension, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// True when the path names an existing folder.
        /// </summary>
        public static bool IsDirectoryItem(this string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// True when the path names an existing file.
        /// </summary>
        public static bool IsFileItem(this string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// True when the path is the folder itself or lies directly in it, read as Windows paths
        /// ('\' between names, a trailing one ignored) without regard to case.
        /// </summary>
        public static bool IsFolderOrDirectlyIn(this string path, string folder)
        {
            path = path.TrimEnd('\\');
            folder = folder.TrimEnd('\\');
            return path.Equals(folder, System.StringComparison.OrdinalIgnoreCase)
                || path.StartsWith(folder + "\\", System.StringComparison.OrdinalIgnoreCase) && path.IndexOf('\\', folder.Length + 1) < 0;
        }

        /// <summary>
        /// True when the path holds a wildcard (* or ?) rather than naming one item.
        /// </summary>
        public static bool IsFileSystemWildcard(this string path)
        {
            return path.IndexOfAny(new[] { '*', '?' }) >= 0;
        }
    }
}
