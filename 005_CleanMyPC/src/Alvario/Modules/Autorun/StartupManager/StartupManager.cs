using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using Microsoft.Win32;

namespace Alvario.Modules.Autorun.StartupManager
{
    /// <summary>
    /// Lists the programs that start with Windows (the Run and RunOnce keys of the machine, in
    /// its 64- and 32-bit views, and of the user, and the user's and the common startup folders)
    /// grouped by program, and disables, enables and deletes them.
    /// </summary>
    public sealed class StartupManager
    {
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string RunOnceKey = @"Software\Microsoft\Windows\CurrentVersion\RunOnce";
        private const string ShellFoldersKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";

        private readonly string commonStartupFolder;
        private readonly string userStartupFolder;

        public StartupManager(string userStartupFolder, string commonStartupFolder)
        {
            this.userStartupFolder = userStartupFolder;
            this.commonStartupFolder = commonStartupFolder;
            Elements = new StartupElementCollection();
            Elements.CollectionChanged += (sender, e) => CountChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler CountChanged;

        public StartupElementCollection Elements { get; }

        /// <summary>
        /// The manager for the running program: its user's and the common startup folders.
        /// </summary>
        public static StartupManager GetExecutableVersion()
        {
            return new StartupManager(
                Environment.GetFolderPath(Environment.SpecialFolder.Startup),
                Environment.GetFolderPath(Environment.SpecialFolder.CommonStartup));
        }

        /// <summary>
        /// Removes the program's entries from wherever they are kept, enabled or disabled.
        /// </summary>
        public void DeleteElement(StartupGroupedElement element)
        {
            foreach (StartupElement item in element.Elements)
            {
                string place = item.GetPlace(item.IsEnabled);
                if (item.Hive == null)
                {
                    File.Delete(Path.Combine(place, item.Name));
                }
                else
                {
                    using (RegistryKey key = item.Hive.OpenSubKey(place, true))
                    {
                        key?.DeleteValue(item.Name, false);
                    }
                }
            }

            Elements.RemoveElement(element);
        }

        public void Load()
        {
            List<StartupElement> found = ReadMachine();
            RegistryKey user = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
            // The user's Software key is shared by both views, so it is read once.
            ReadKey(user, RunKey, found);
            ReadKey(user, RunOnceKey, found);
            ReadFolder(userStartupFolder, found);
            ReadFolder(commonStartupFolder, found);
            Elements.Reset(Group(found));
        }

        /// <summary>
        /// The service runs under its own account, so the users' entries are read from each
        /// signed-in user's hive and that user's startup folder.
        /// </summary>
        public void LoadForService()
        {
            List<StartupElement> found = ReadMachine();
            RegistryKey users = RegistryKey.OpenBaseKey(RegistryHive.Users, RegistryView.Default);
            foreach (string sid in users.GetSubKeyNames())
            {
                if (!sid.StartsWith("S-1-5-21-", StringComparison.OrdinalIgnoreCase) ||
                    sid.EndsWith("_Classes", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                ReadKey(users, sid + @"\" + RunKey, found);
                ReadKey(users, sid + @"\" + RunOnceKey, found);
                using (RegistryKey shellFolders = users.OpenSubKey(sid + @"\" + ShellFoldersKey))
                {
                    ReadFolder(shellFolders?.GetValue("Startup") as string, found);
                }
            }

            ReadFolder(commonStartupFolder, found);
            Elements.Reset(Group(found));
        }

        /// <summary>
        /// Moves the program's entries to or from their disabled place. An entry no longer where
        /// it was listed gives an <see cref="ArgumentException"/>.
        /// </summary>
        public void ToggleElementEnable(StartupGroupedElement element, bool isEnabled)
        {
            try
            {
                foreach (StartupElement item in element.Elements.Where(item => item.IsEnabled != isEnabled).ToList())
                {
                    Move(item, isEnabled);
                }
            }
            finally
            {
                element.SignalIsEnabledChanged();
            }
        }

        private static bool CanWrite(RegistryKey hive, string path)
        {
            try
            {
                using (RegistryKey key = hive.OpenSubKey(path, true))
                {
                    return key != null;
                }
            }
            catch (SecurityException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        private static List<StartupGroupedElement> Group(List<StartupElement> found)
        {
            return found.GroupBy(item => item.FilePath, StringComparer.OrdinalIgnoreCase)
                .Select(group => new StartupGroupedElement(group.Key, group.ToList()))
                .OrderBy(group => group.Value, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
        }

        private static void Move(StartupElement item, bool isEnabled)
        {
            string from = item.GetPlace(!isEnabled);
            string to = item.GetPlace(isEnabled);
            if (item.Hive == null)
            {
                string file = Path.Combine(from, item.Name);
                if (!File.Exists(file))
                {
                    throw new ArgumentException("The startup file is gone: " + file, nameof(item));
                }

                Directory.CreateDirectory(to);
                File.Move(file, Path.Combine(to, item.Name));
            }
            else
            {
                using (RegistryKey source = item.Hive.OpenSubKey(from, true))
                {
                    object data = source?.GetValue(item.Name, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                    if (data == null)
                    {
                        throw new ArgumentException("The startup value is gone: " + item.Name, nameof(item));
                    }

                    using (RegistryKey target = item.Hive.CreateSubKey(to))
                    {
                        target.SetValue(item.Name, data, source.GetValueKind(item.Name));
                    }

                    source.DeleteValue(item.Name);
                }
            }

            item.IsEnabled = isEnabled;
        }

        private static void ReadFolder(string folder, List<StartupElement> found)
        {
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }

            foreach (bool enabled in new[] { true, false })
            {
                string place = enabled ? folder : Path.Combine(folder, StartupElement.DisabledName);
                if (!Directory.Exists(place))
                {
                    continue;
                }

                foreach (string file in Directory.GetFiles(place))
                {
                    // Hidden files such as desktop.ini are not started.
                    if ((File.GetAttributes(file) & FileAttributes.Hidden) == 0)
                    {
                        found.Add(new StartupElement(null, folder, Path.GetFileName(file), null, enabled, true));
                    }
                }
            }
        }

        private static void ReadKey(RegistryKey hive, string path, List<StartupElement> found)
        {
            bool canChange = CanWrite(hive, path);
            foreach (bool enabled in new[] { true, false })
            {
                using (RegistryKey key = hive.OpenSubKey(enabled ? path : path + @"\" + StartupElement.DisabledName))
                {
                    if (key == null)
                    {
                        continue;
                    }

                    foreach (string name in key.GetValueNames())
                    {
                        string command = Convert.ToString(key.GetValue(name));
                        found.Add(new StartupElement(hive, path, name, command, enabled, canChange));
                    }
                }
            }
        }

        /// <summary>
        /// The machine's Run and RunOnce keys in both views of a 64-bit system; a registry that
        /// keeps no views apart answers with its default view, which is read once.
        /// </summary>
        private static List<StartupElement> ReadMachine()
        {
            List<StartupElement> found = new List<StartupElement>();
            RegistryView[] views = Environment.Is64BitOperatingSystem
                ? new[] { RegistryView.Registry64, RegistryView.Registry32 }
                : new[] { RegistryView.Default };
            List<RegistryView> read = new List<RegistryView>();
            foreach (RegistryView view in views)
            {
                RegistryKey machine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
                if (read.Contains(machine.View))
                {
                    continue;
                }

                read.Add(machine.View);
                ReadKey(machine, RunKey, found);
                ReadKey(machine, RunOnceKey, found);
            }

            return found;
        }
    }
}
