using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using SearchHelper.ExtensionModule.Extensions;

namespace SearchHelper.ExtensionModule.Finders
{
    /// <summary>
    /// Lists the programs of the machine's and the current user's uninstall lists that have an
    /// install folder none of whose files was used within UnusedDays; system components are left
    /// out. Removing one runs its own uninstall command.
    /// </summary>
    public class WindowsProgramFinder : ExtensionFinder
    {
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// The days without use after which a program counts as unused.
        /// </summary>
        private const int UnusedDays = 90;

        public override event Action<Extension> ExtensionFound;
        public override event Action<Extension> ExtensionRemoved;

        /// <summary>
        /// Programs have no single holder to close.
        /// </summary>
        public override ExtensionHolder GetHolderProgram()
        {
            return null;
        }

        public override void Find()
        {
            base.Find();
            Results.Clear();
            StartSearch(Search);
        }

        public override void Clean()
        {
            base.Clean();
            RemoveSelected(extension => ExtensionRemoved?.Invoke(extension));
            InvokeCleanComplete();
        }

        private void Search()
        {
            foreach (RegistryKey hive in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                using (RegistryKey uninstallList = hive.OpenSubKey(UninstallKey))
                {
                    if (uninstallList == null)
                        continue;

                    foreach (string entryName in uninstallList.GetSubKeyNames())
                    {
                        SleepPause();

                        using (RegistryKey entry = uninstallList.OpenSubKey(entryName))
                        {
                            if (entry == null || Convert.ToInt32(entry.GetValue("SystemComponent", 0)) == 1)
                                continue;

                            var program = new WindowsProgram { RegistryKeys = new[] { hive.Name + @"\" + UninstallKey + @"\" + entryName } };
                            FillFromSource(program, name => entry.GetValue(name));

                            if (string.IsNullOrEmpty(program.Name) || !Directory.Exists(program.Path) || IsUsedLately(program.Path))
                                continue;

                            program.Size = Helper.GetSize(program.Path);

                            Results.Add(program);
                            ExtensionFound?.Invoke(program);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when a file of the folder was used within UnusedDays; a folder that cannot be read
        /// through counts as used.
        /// </summary>
        private static bool IsUsedLately(string folder)
        {
            DateTime since = DateTime.Now.AddDays(-UnusedDays);
            try
            {
                return Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories).Any(file => File.GetLastAccessTime(file) > since);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return true;
            }
        }
    }
}
