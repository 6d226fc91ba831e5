using System.IO;

namespace Common.Extensions
{
    public static class FileSystemInfoExtensions
    {
        /// <summary>
        /// True when the file exists; a path that cannot be checked counts as missing.
        /// </summary>
        public static bool IsValid(this FileInfo file)
        {
            try
            {
                return file.Exists;
            }
            catch
            {
                return false;
            }
        }

        public static bool IsValid(this DirectoryInfo directory)
        {
            try
            {
                return directory.Exists;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The file's size in bytes, or 0 when it cannot be read.
        /// </summary>
        public static long GetLength(this FileInfo file)
        {
            var length = file.TryGetLength();
            return length < 0 ? 0 : length;
        }

        /// <summary>
        /// The file's size in bytes, or -1 when it cannot be read.
        /// </summary>
        public static long TryGetLength(this FileInfo file)
        {
            try
            {
                return file.Length;
            }
            catch
            {
                return -1;
            }
        }
    }
}
