namespace CleanMyPC.Common
{
    using System.IO;
    using System.Linq;
    using ICSharpCode.SharpZipLib.Zip;

    /// <summary>
    /// Packs the program's log files (*.log under a folder, its sub-folders included) into one zip
    /// for a report: the newest first, as long as their sizes together stay within the limit.
    /// </summary>
    public class LogsManager
    {
        private readonly string folder;
        private readonly long maxSize;

        public LogsManager(string folder, long maxSize)
        {
            this.folder = folder;
            this.maxSize = maxSize;
        }

        /// <summary>
        /// Writes &lt;name&gt;.zip into targetFolder and returns its path; entries are named
        /// relative to the logs' folder.
        /// </summary>
        public string SaveZipLogs(string name, string targetFolder)
        {
            string zipPath = Path.Combine(targetFolder, name + ".zip");
            long total = 0;
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipPath)))
            {
                foreach (FileInfo log in new DirectoryInfo(folder).GetFiles("*.log", SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime))
                {
                    if ((total += log.Length) > maxSize)
                    {
                        break;
                    }

                    zip.PutNextEntry(new ZipEntry(ZipEntry.CleanName(log.FullName.Substring(folder.Length))) { DateTime = log.LastWriteTime });
                    using (FileStream source = log.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        source.CopyTo(zip);
                    }
                }
            }

            return zipPath;
        }
    }
}
