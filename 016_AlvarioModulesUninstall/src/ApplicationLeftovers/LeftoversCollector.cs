using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.Explorer;
using Alvario.Modules.Uninstall.ProgramLeftovers;

namespace Alvario.Modules.Uninstall.ApplicationLeftovers
{
    /// <summary>
    /// Finds what removed programs left: their install folders, the folders and Software keys
    /// named after them (alone or under their publisher), and their Uninstall keys when these
    /// remain. A folder the system or other programs share is never taken.
    /// </summary>
    public class LeftoversCollector
    {
        private static readonly string[] RegistryRoots =
        {
            @"HKEY_CURRENT_USER\SOFTWARE",
            @"HKEY_LOCAL_MACHINE\SOFTWARE",
            @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node"
        };

        private static readonly string[] SharedKeyNames = { "Microsoft", "Classes", "Policies", "WOW6432Node", "Clients" };

        private static readonly Environment.SpecialFolder[] FolderRoots =
        {
            Environment.SpecialFolder.ProgramFiles,
            Environment.SpecialFolder.ProgramFilesX86,
            Environment.SpecialFolder.CommonApplicationData,
            Environment.SpecialFolder.ApplicationData,
            Environment.SpecialFolder.LocalApplicationData,
            Environment.SpecialFolder.CommonPrograms,
            Environment.SpecialFolder.Programs
        };

        private static readonly Environment.SpecialFolder[] SharedFolders =
        {
            Environment.SpecialFolder.Windows,
            Environment.SpecialFolder.System,
            Environment.SpecialFolder.SystemX86,
            Environment.SpecialFolder.UserProfile,
            Environment.SpecialFolder.CommonProgramFiles,
            Environment.SpecialFolder.CommonProgramFilesX86
        };

        /// <summary>
        /// Patterns are the program's name and short name (unless another program has the same
        /// short name), each also under its publisher; the specific folder is its install location.
        /// </summary>
        public static LeftoverSearchRule CreateRule(IEnumerable<IInstalledProgramModel> programs)
        {
            var rule = new LeftoverSearchRule(new List<LeftoverSearchRuleItem>(), new List<LeftoverSearchRuleItem>());
            foreach (var program in programs)
            {
                var names = new[] { program.Name, program.IsSameShortNameExistInInstalledPrograms ? null : program.ShortName }
                    .Where(name => !string.IsNullOrWhiteSpace(name)).ToList();
                var patterns = string.IsNullOrWhiteSpace(program.Publisher) ? names : names.Concat(names.Select(name => program.Publisher + "\\" + name));
                rule.Patterns.AddRange(patterns.Distinct(StringComparer.OrdinalIgnoreCase).Select(pattern => new LeftoverSearchRuleItem(pattern, program)));
                if (!string.IsNullOrWhiteSpace(program.InstallLocation))
                {
                    rule.SpecificFolders.Add(new LeftoverSearchRuleItem(program.InstallLocation, program));
                }
            }

            return rule;
        }

        public LeftoversCollectorResult Collect(LeftoverSearchRule rule, CancellationToken token)
        {
            var result = new LeftoversCollectorResult { TaskResult = TaskResult.Completed };
            var found = new List<LeftoverItemModel>();
            var folderRoots = FolderRoots.Select(Environment.GetFolderPath).Where(root => root.Length > 0).Distinct().ToList();
            var sharedFolders = folderRoots.Concat(SharedFolders.Select(Environment.GetFolderPath)).Where(root => root.Length > 0).ToList();

            foreach (var item in rule.SpecificFolders)
            {
                AddFolder(found, item.RuleItem, item.RuleHolder, sharedFolders);
            }

            foreach (var item in rule.Patterns)
            {
                if (token.IsCancellationRequested)
                {
                    result.TaskResult = TaskResult.Canceled;
                    return result;
                }

                foreach (var root in folderRoots)
                {
                    AddFolder(found, root + Path.DirectorySeparatorChar + item.RuleItem, item.RuleHolder, sharedFolders);
                }

                if (SharedKeyNames.Contains(item.RuleItem.Split('\\')[0], StringComparer.OrdinalIgnoreCase))
                {
                    continue;
                }

                foreach (var root in RegistryRoots)
                {
                    using (var key = RegistryKeyPath.Open(root + "\\" + item.RuleItem, false))
                    {
                        Add(found, key?.Name, item.RuleHolder);
                    }
                }
            }

            foreach (var program in rule.Patterns.Concat(rule.SpecificFolders).Select(item => item.RuleHolder).Distinct())
            {
                Add(found, RegistryKeyPath.Exists(program.RegistryPath) ? program.RegistryPath : null, program);
            }

            // A leftover inside another one goes with it.
            result.Leftovers.AddRange(found.Where(item => !found.Any(other => IsInside(item.Path, other.Path))));
            return result;
        }

        private static void AddFolder(List<LeftoverItemModel> found, string path, IInstalledProgramModel holder, List<string> sharedFolders)
        {
            path = path.Trim(' ', '"').TrimEnd('\\', '/');
            if (Directory.Exists(path) && Path.GetPathRoot(path) != path
                && !sharedFolders.Any(folder => string.Equals(folder.TrimEnd('\\', '/'), path, StringComparison.OrdinalIgnoreCase)))
            {
                Add(found, Path.GetFullPath(path), holder);
            }
        }

        private static void Add(List<LeftoverItemModel> found, string path, IInstalledProgramModel holder)
        {
            if (path != null && !found.Any(item => string.Equals(item.Path, path.TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase)))
            {
                found.Add(new LeftoverItemModel(path, holder));
            }
        }

        private static bool IsInside(string path, string folder)
        {
            return path.Length > folder.Length && path.StartsWith(folder, StringComparison.OrdinalIgnoreCase)
                && (path[folder.Length] == '\\' || path[folder.Length] == '/');
        }
    }
}
