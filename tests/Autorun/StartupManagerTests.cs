using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Alvario.Modules.Autorun;
using Alvario.Modules.Autorun.DeletedBackup;
using Alvario.Modules.Autorun.StartupManager;
using Microsoft.Win32;
using Xunit;

namespace Tests.Autorun
{
    public class StartupManagerTests : IDisposable
    {
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string RunOnceKey = @"Software\Microsoft\Windows\CurrentVersion\RunOnce";
        private const string Disabled = "AutorunsDisabled";

        private readonly string prefix = "AutorunTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string root;
        private readonly string userFolder;
        private readonly string commonFolder;

        public StartupManagerTests()
        {
            root = Path.Combine(Path.GetTempPath(), prefix);
            userFolder = Path.Combine(root, "user");
            commonFolder = Path.Combine(root, "common");
            Directory.CreateDirectory(userFolder);
            Directory.CreateDirectory(commonFolder);
        }

        public void Dispose()
        {
            foreach (string path in new[] { RunKey, RunOnceKey, RunKey + @"\" + Disabled, RunOnceKey + @"\" + Disabled })
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path, true))
                {
                    foreach (string name in key?.GetValueNames().Where(n => n.StartsWith(prefix)) ?? new string[0])
                    {
                        key.DeleteValue(name);
                    }
                }
            }

            Registry.Users.DeleteSubKeyTree("S-1-5-21-" + prefix, false);
            Directory.Delete(root, true);
        }

        [Fact]
        public void Load_ListsEntriesGroupedByProgramWithTheirState()
        {
            string tool = Path.Combine(root, "tool.exe");
            Plant(RunKey, "A", "\"" + tool + "\" /min");
            Plant(RunOnceKey, "A2", tool);
            Plant(RunKey + @"\" + Disabled, "B", Path.Combine(root, "b.exe") + " -x");
            File.WriteAllText(Path.Combine(userFolder, prefix + "C.cmd"), "c");
            Directory.CreateDirectory(Path.Combine(commonFolder, Disabled));
            File.WriteAllText(Path.Combine(commonFolder, Disabled, prefix + "D.cmd"), "d");

            StartupManager manager = new StartupManager(userFolder, commonFolder);
            manager.Load();

            StartupGroupedElement a = Find(manager, tool);
            Assert.Equal(2, a.Elements.Count);
            Assert.True(a.IsEnabled);
            Assert.False(Find(manager, Path.Combine(root, "b.exe")).IsEnabled);
            Assert.Equal(prefix + "C", Find(manager, Path.Combine(userFolder, prefix + "C.cmd")).Value);
            Assert.True(Find(manager, Path.Combine(userFolder, prefix + "C.cmd")).IsEnabled);
            Assert.False(Find(manager, Path.Combine(commonFolder, prefix + "D.cmd")).IsEnabled);
        }

        [Fact]
        public void ToggleElementEnable_DisablingKeepsTheEntryListedAndEnablingPutsItBack()
        {
            string tool = Path.Combine(root, "tool.exe");
            string file = Path.Combine(userFolder, prefix + ".cmd");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                key.SetValue(prefix, "\"" + tool + "\" %TEMP%", RegistryValueKind.ExpandString);
            }

            File.WriteAllText(file, "x");
            StartupManager manager = new StartupManager(userFolder, commonFolder);
            manager.Load();

            manager.ToggleElementEnable(Find(manager, tool), false);
            manager.ToggleElementEnable(Find(manager, file), false);

            Assert.Null(Registry.CurrentUser.OpenSubKey(RunKey).GetValue(prefix));
            Assert.False(File.Exists(file));
            manager.Load();
            Assert.False(Find(manager, tool).IsEnabled);
            Assert.False(Find(manager, file).IsEnabled);

            manager.ToggleElementEnable(Find(manager, tool), true);
            manager.ToggleElementEnable(Find(manager, file), true);

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RunKey))
            {
                Assert.Equal("\"" + tool + "\" %TEMP%", key.GetValue(prefix, null, RegistryValueOptions.DoNotExpandEnvironmentNames));
                Assert.Equal(RegistryValueKind.ExpandString, key.GetValueKind(prefix));
            }

            Assert.Null(Registry.CurrentUser.OpenSubKey(RunKey + @"\" + Disabled)?.GetValue(prefix));
            Assert.Equal("x", File.ReadAllText(file));
            manager.Load();
            Assert.True(Find(manager, tool).IsEnabled);
        }

        [Fact]
        public void ToggleElementEnable_EntryGoneSinceLoad_ThrowsArgumentException()
        {
            string tool = Path.Combine(root, "gone.exe");
            Plant(RunKey, "Gone", tool);
            StartupManager manager = new StartupManager(userFolder, commonFolder);
            manager.Load();
            Registry.CurrentUser.OpenSubKey(RunKey, true).DeleteValue(prefix + "Gone");

            Assert.Throws<ArgumentException>(() => manager.ToggleElementEnable(Find(manager, tool), false));
        }

        [Fact]
        public void DeleteElement_RemovesEveryEntryOfTheProgramAndTheBackupKeepsThem()
        {
            string file = Path.Combine(userFolder, prefix + ".cmd");
            File.WriteAllText(file, "x");
            Plant(RunKey + @"\" + Disabled, "Same", "\"" + file + "\"");
            StartupManager manager = new StartupManager(userFolder, commonFolder);
            manager.Load();
            int count = manager.Elements.Count;
            int changes = 0;
            manager.CountChanged += (sender, e) => changes++;
            StartupGroupedElement element = Find(manager, file);
            Assert.Equal(2, element.Elements.Count);

            manager.DeleteElement(element);
            DeletedStartupElementsBackupFile backup = new DeletedStartupElementsBackupFile(Path.Combine(root, "backup", "Autorun.xml"));
            backup.BackupDeletedItems(new[] { element });

            Assert.False(File.Exists(file));
            Assert.Null(Registry.CurrentUser.OpenSubKey(RunKey + @"\" + Disabled).GetValue(prefix + "Same"));
            Assert.Equal(count - 1, manager.Elements.Count);
            Assert.Equal(1, changes);
            manager.Load();
            Assert.DoesNotContain(manager.Elements, item => item.FilePath == file);
            XElement[] saved = XElement.Load(backup.FilePath).Elements("Element").ToArray();
            Assert.Equal(new[] { prefix + ".cmd", prefix + "Same" }, saved.Select(item => (string)item.Attribute("Name")).OrderBy(n => n, StringComparer.Ordinal));
            Assert.All(saved, item => Assert.Equal(file, (string)item.Attribute("Program")));
        }

        [Fact]
        public void LoadForService_ReadsTheSignedInUsersHiveAndStartupFolder()
        {
            string hive = "S-1-5-21-" + prefix;
            string tool = Path.Combine(root, "tool.exe");
            string file = Path.Combine(userFolder, prefix + ".cmd");
            File.WriteAllText(file, "x");
            using (RegistryKey key = Registry.Users.CreateSubKey(hive + @"\" + RunKey))
            {
                key.SetValue(prefix, tool);
            }

            using (RegistryKey key = Registry.Users.CreateSubKey(hive + @"\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders"))
            {
                key.SetValue("Startup", userFolder);
            }

            StartupManager manager = new StartupManager(null, commonFolder);
            manager.LoadForService();

            Assert.True(Find(manager, tool).IsEnabled);
            Assert.True(Find(manager, file).IsEnabled);
        }

        private static StartupGroupedElement Find(StartupManager manager, string filePath)
        {
            return Assert.Single(manager.Elements, item => item.FilePath == filePath);
        }

        private void Plant(string path, string name, string command)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
            {
                key.SetValue(prefix + name, command);
            }
        }
    }
}
