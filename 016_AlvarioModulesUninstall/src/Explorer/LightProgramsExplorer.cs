using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alvario.Infrastructure.Uninstall;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.InstalledProgram;
using Microsoft.Win32;
using Unity;

namespace Alvario.Modules.Uninstall.Explorer
{
    /// <summary>
    /// Reads the installed programs from the Uninstall keys of the machine (both views) and of the
    /// current user. An entry with no display name, or marked as a system component, is skipped.
    /// </summary>
    public class LightProgramsExplorer
    {
        private const string UninstallKey = @"\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        private static readonly string[] UninstallKeys =
        {
            "HKEY_LOCAL_MACHINE" + UninstallKey,
            @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall",
            "HKEY_CURRENT_USER" + UninstallKey
        };

        /// <summary>
        /// Counts the programs and their total size without building their view models.
        /// </summary>
        public Task<ExplorerScanResult> GetAllInstalledPrograms(IUnityContainer container)
        {
            return Task.Run(() =>
            {
                var result = new ExplorerScanResult();
                result.InstalledProgramModels.AddRange(ReadInstalledPrograms(CancellationToken.None));
                result.Size = result.InstalledProgramModels.Sum(program => (double)program.Size);
                return result;
            });
        }

        /// <summary>
        /// All programs sorted by name; a short name shared by two programs is flagged on both.
        /// </summary>
        internal static List<IInstalledProgramModel> ReadInstalledPrograms(CancellationToken token)
        {
            var programs = new List<IInstalledProgramModel>();
            foreach (var uninstallKey in UninstallKeys)
            {
                using (var key = RegistryKeyPath.Open(uninstallKey, false))
                {
                    foreach (var subKeyName in key?.GetSubKeyNames() ?? new string[0])
                    {
                        token.ThrowIfCancellationRequested();
                        var program = Read(key, subKeyName, uninstallKey);
                        if (program != null)
                        {
                            programs.Add(program);
                        }
                    }
                }
            }

            foreach (var sameShortName in programs.GroupBy(program => program.ShortName, StringComparer.OrdinalIgnoreCase).Where(group => group.Count() > 1))
            {
                foreach (var program in sameShortName)
                {
                    program.IsSameShortNameExistInInstalledPrograms = true;
                }
            }

            return programs.OrderBy(program => program.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
        }

        private static IInstalledProgramModel Read(RegistryKey uninstallKey, string subKeyName, string uninstallKeyPath)
        {
            try
            {
                using (var key = uninstallKey.OpenSubKey(subKeyName))
                {
                    var name = (key?.GetValue("DisplayName") as string)?.Trim();
                    if (string.IsNullOrEmpty(name) || Convert.ToInt32(key.GetValue("SystemComponent", 0)) == 1)
                    {
                        return null;
                    }

                    var program = new InstalledProgramModel
                    {
                        BranchName = subKeyName,
                        DisplayIcon = key.GetValue("DisplayIcon") as string,
                        InstallLocation = (key.GetValue("InstallLocation") as string)?.Trim(' ', '"'),
                        Name = name,
                        NameRaw = key.GetValue("DisplayName") as string,
                        Publisher = (key.GetValue("Publisher") as string)?.Trim(),
                        RegistryPath = uninstallKeyPath + "\\" + subKeyName,
                        ShortName = GetShortName(name),
                        Size = Convert.ToInt64(key.GetValue("EstimatedSize", 0)) * 1024,
                        TargetPlatform = uninstallKeyPath.Contains("WOW6432Node") || !Environment.Is64BitOperatingSystem ? PlatformEnum.x86 : PlatformEnum.x64,
                        Types = UninstallTypes.Win32,
                        UninstallString = key.GetValue("UninstallString") as string,
                        Version = key.GetValue("DisplayVersion") as string,
                        WindowsInstaller = key.GetValue("WindowsInstaller")?.ToString()
                    };

                    if (DateTime.TryParseExact(key.GetValue("InstallDate") as string, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime installDate))
                    {
                        program.InstallDate = installDate;
                    }

                    // "C:\App\app.exe,0": the icon index is dropped.
                    program.IconPath = program.DisplayIcon?.Split(',')[0].Trim(' ', '"');
                    SetUninstaller(program);
                    return program;
                }
            }
            catch
            {
                // An unreadable or malformed entry is not listed.
                return null;
            }
        }

        /// <summary>
        /// Splits the uninstall command into the file and its arguments; a Windows Installer
        /// package is removed by msiexec with its product code, the key's name.
        /// </summary>
        private static void SetUninstaller(IInstalledProgramModel program)
        {
            var command = program.UninstallString?.Trim() ?? string.Empty;
            if (program.WindowsInstaller == "1")
            {
                program.UninstallFileString = "msiexec.exe";
                program.Arguments = "/x" + program.BranchName;
                return;
            }

            int end = command.StartsWith("\"") ? command.IndexOf('"', 1) : -1;
            int exe = command.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
            if (end > 0)
            {
                program.UninstallFileString = command.Substring(1, end - 1);
                program.Arguments = command.Substring(end + 1).Trim();
            }
            else if (exe > 0 && !File.Exists(command))
            {
                program.UninstallFileString = command.Substring(0, exe + 4);
                program.Arguments = command.Substring(exe + 4).Trim();
            }
            else
            {
                program.UninstallFileString = command;
                program.Arguments = string.Empty;
            }

            if (command.Length == 0 || (Path.IsPathRooted(program.UninstallFileString) && !File.Exists(program.UninstallFileString)))
            {
                program.Labels |= UninstallLabels.WithoutUninstallerFile;
            }
        }

        /// <summary>
        /// The name up to its first version or bracketed part, e.g. "Foo Bar 2.1 (x64)" gives
        /// "Foo Bar"; the first word always stays.
        /// </summary>
        private static string GetShortName(string name)
        {
            var words = name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var kept = words.Take(1).Concat(words.Skip(1).TakeWhile(word => !char.IsDigit(word[0]) && word[0] != '(' && word[0] != '-'
                && !(word.Length > 1 && (word[0] == 'v' || word[0] == 'V') && char.IsDigit(word[1]))));
            return string.Join(" ", kept);
        }
    }
}
