namespace Alvario.Common.Win32NativeSupport
{
    using System.IO;

    /// <summary>
    /// File checks that go below the managed file API.
    /// </summary>
    public static class FileIONative
    {
        /// <summary>
        /// True when another process holds the file so that it cannot be opened exclusively.
        /// A file that is missing or may not be read at all is not reported as locked.
        /// </summary>
        public static bool IsFileLocked(string path)
        {
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return false;
                }
            }
            catch (FileNotFoundException)
            {
                return false;
            }
            catch (DirectoryNotFoundException)
            {
                return false;
            }
            catch (IOException)
            {
                return true;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
