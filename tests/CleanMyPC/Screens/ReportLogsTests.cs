using System;
using System.IO;
using System.Linq;
using CleanMyPC.Common;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Tests.CleanMyPC.Screens
{
    public class ReportLogsTests
    {
        /// <summary>
        /// The report's logs, packed as ReportWindowViewModel packs them: the newest .log files,
        /// sub-folders included, while they fit in the limit; other files stay out.
        /// </summary>
        [Fact]
        public void SaveZipLogs_PacksTheNewestLogsWithinTheLimit()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(folder, "Logs"));
            try
            {
                void Write(string name, int size, int daysAgo)
                {
                    string path = Path.Combine(folder, name);
                    File.WriteAllText(path, new string('x', size));
                    File.SetLastWriteTime(path, DateTime.Now.AddDays(-daysAgo));
                }

                Write("old.log", 60, 3);
                Write(Path.Combine("Logs", "new.log"), 50, 1);
                Write("app.log", 40, 2);
                Write("notes.txt", 10, 0);

                string zipPath = new LogsManager(folder, 100).SaveZipLogs("report", folder);

                using (ZipFile zip = new ZipFile(zipPath))
                {
                    string[] names = zip.Cast<ZipEntry>().Select(entry => entry.Name).OrderBy(name => name, StringComparer.Ordinal).ToArray();
                    Assert.Equal(Path.Combine(folder, "report.zip"), zipPath);
                    Assert.Equal(new[] { "Logs/new.log", "app.log" }, names);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
