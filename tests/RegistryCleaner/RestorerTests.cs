using System;
using System.IO;
using System.Xml.Serialization;
using Common;
using Microsoft.Win32;
using RegistryCleaner;
using Xunit;

namespace Tests.RegistryCleaner
{
    /// <summary>
    /// Restores backups written in Backuper's form (Backuper itself reads
    /// HelpfulClass.RegistryCleaner, whose tree does not start under Mono), under a key and a
    /// backup folder of the test's own.
    /// </summary>
    public class RestorerTests : IDisposable
    {
        private const string OwnKey = @"Software\Tests.RegistryCleaner";
        private readonly string backupDirectory = Path.Combine(Path.GetTempPath(), "Tests.RegistryCleaner." + Guid.NewGuid().ToString("N"));

        public RestorerTests()
        {
            RegistryCleanerSettings.Default.BackupDirectory = backupDirectory;
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(OwnKey, false);
            Directory.Delete(backupDirectory, true);
        }

        private void WriteBackup(string fileName, params XmlRegistryKeyValue[] values)
        {
            var serializer = new XmlSerializer(typeof(XmlRegistryError[]));
            using (var writer = new StreamWriter(Path.Combine(backupDirectory, fileName), false))
                serializer.Serialize(writer, new[] { new XmlRegistryError { BaseKey = "HKEY_CURRENT_USER", SubKey = OwnKey + @"\App", Values = values } });
        }

        /// <summary>
        /// The parameterless master also builds a Deleter, which starts HelpfulClass; so the
        /// master is built without one, marked as restoring, and handed to the Restorer.
        /// </summary>
        private static void Restore(string fileName)
        {
            var master = new RegistryScannerMasterClass(null, null);
            master.ResumeRestoring();
            new Restorer(master).Restore(fileName);
        }

        [Fact]
        public void Restore_PutsBackTheKeyWithItsValuesAndDeletesTheBackup()
        {
            WriteBackup("Backup_2024.01.01 00-00-00.xml",
                new XmlRegistryKeyValue { Name = "Path", Type = RegistryValueKind.String, Value = @"C:\App\app.exe" },
                new XmlRegistryKeyValue { Name = "Count", Type = RegistryValueKind.DWord, Value = 3 },
                new XmlRegistryKeyValue { Name = "List", Type = RegistryValueKind.MultiString, Value = new[] { "a", "b" } });

            Restore("Backup_2024.01.01 00-00-00.xml");

            using (var key = Registry.CurrentUser.OpenSubKey(OwnKey + @"\App"))
            {
                Assert.NotNull(key);
                Assert.Equal(@"C:\App\app.exe", key.GetValue("Path"));
                Assert.Equal(3, key.GetValue("Count"));
                Assert.Equal(new[] { "a", "b" }, (string[])key.GetValue("List"));
            }
            Assert.Empty(Directory.GetFiles(backupDirectory));
        }

        [Fact]
        public void Restore_AlsoRestoresLaterBackupsAndWritesTheChosenOneLast()
        {
            WriteBackup("Backup_2024.01.01 00-00-00.xml", new XmlRegistryKeyValue { Name = "State", Type = RegistryValueKind.String, Value = "earlier" });
            WriteBackup("Backup_2024.02.01 00-00-00.xml", new XmlRegistryKeyValue { Name = "State", Type = RegistryValueKind.String, Value = "chosen" });
            WriteBackup("Backup_2024.03.01 00-00-00.xml", new XmlRegistryKeyValue { Name = "State", Type = RegistryValueKind.String, Value = "later" });

            Restore("Backup_2024.02.01 00-00-00.xml");

            using (var key = Registry.CurrentUser.OpenSubKey(OwnKey + @"\App"))
                Assert.Equal("chosen", key.GetValue("State"));
            Assert.Equal(new[] { "Backup_2024.01.01 00-00-00.xml" }, Array.ConvertAll(Directory.GetFiles(backupDirectory), Path.GetFileName));
        }

        /// <summary>
        /// A key that cannot be created (here a name over the registry's 255 characters) leaves
        /// its backup in place.
        /// </summary>
        [Fact]
        public void Restore_KeepsTheBackupWhenAKeyCannotBeCreated()
        {
            string file = Path.Combine(backupDirectory, "Backup_2024.01.01 00-00-00.xml");
            using (var writer = new StreamWriter(file, false))
                new XmlSerializer(typeof(XmlRegistryError[])).Serialize(writer, new[] { new XmlRegistryError { BaseKey = "HKEY_CURRENT_USER", SubKey = OwnKey + @"\" + new string('k', 256) } });

            Restore("Backup_2024.01.01 00-00-00.xml");

            Assert.True(File.Exists(file));
        }
    }
}
