using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.InstalledProgram;

namespace Alvario.Modules.Uninstall.Explorer
{
    /// <summary>
    /// Finds the installed program a path belongs to. Run, called at a start with the complete
    /// uninstall argument, reads the programs ahead so the first look-up needs no wait.
    /// </summary>
    public class CommonInstalledProgramsExplorer : ICommonInstalledProgramsExplorer
    {
        private Task<List<IInstalledProgramModel>> scan;

        public void Initialize()
        {
            // Nothing to prepare: the programs are read on demand.
        }

        public void Run()
        {
            StartScanAllInstalledApps();
        }

        public void StartScanAllInstalledApps()
        {
            scan = Task.Run(() => LightProgramsExplorer.ReadInstalledPrograms(CancellationToken.None));
        }

        /// <summary>
        /// The program whose folder holds the path most closely; null when none does. A scan
        /// started ahead is used once, later calls read the registry again.
        /// </summary>
        public IInstalledProgramModel GetInstalledProgramModelFromPath(string path)
        {
            var programs = Interlocked.Exchange(ref scan, null)?.Result ?? LightProgramsExplorer.ReadInstalledPrograms(CancellationToken.None);
            path = path?.Trim(' ', '"').TrimEnd('\\', '/');
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            return programs
                .Select(program => new { program, folder = Folders(program).Where(folder => Contains(folder, path)).OrderByDescending(folder => folder.Length).FirstOrDefault() })
                .Where(match => match.folder != null)
                .OrderByDescending(match => match.folder.Length)
                .Select(match => match.program)
                .FirstOrDefault();
        }

        public IInstalledProgramViewModel GetInstalledProgramViewModelFromPath(string path)
        {
            var installedProgramModel = GetInstalledProgramModelFromPath(path);
            return installedProgramModel == null ? null : new InstalledProgramViewModel(installedProgramModel);
        }

        /// <summary>
        /// The install location, or when the entry has none the folders of its icon and uninstaller.
        /// </summary>
        private static IEnumerable<string> Folders(IInstalledProgramModel program)
        {
            if (!string.IsNullOrEmpty(program.InstallLocation))
            {
                yield return program.InstallLocation;
                yield break;
            }

            foreach (var file in new[] { program.IconPath, program.UninstallFileString })
            {
                if (!string.IsNullOrEmpty(file) && Path.IsPathRooted(file))
                {
                    yield return Path.GetDirectoryName(file);
                }
            }
        }

        private static bool Contains(string folder, string path)
        {
            folder = folder?.TrimEnd('\\', '/');
            return !string.IsNullOrEmpty(folder) && path.StartsWith(folder, StringComparison.OrdinalIgnoreCase)
                && (path.Length == folder.Length || path[folder.Length] == '\\' || path[folder.Length] == '/');
        }
    }
}
