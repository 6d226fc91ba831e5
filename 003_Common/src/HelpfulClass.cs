using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace Common
{
    /// <summary>
    /// The registry helper that keeps what the scanners report: each finding becomes a
    /// RegistryError and a checked leaf of the RegistryCleaner tree, under a node named after the
    /// scanner. Also the process, browser and system helpers the program shares.
    /// </summary>
    public class HelpfulClass : HelpfulClassBase
    {
        /// <summary>
        /// Root of the registry scan's results; its Error list holds every finding.
        /// </summary>
        public static RegInfo RegistryCleaner = new RegInfo("RegistryCleaner") { ShowVisualChildren = true };

        public static bool IsWinX64 => Environment.Is64BitOperatingSystem;

        public static bool Is64BitProcess => Environment.Is64BitProcess;

        /// <summary>
        /// Counts the finding and adds it to the tree, on the thread that owns the tree. Each
        /// finding counts 1 toward the tree's sizes, so they total the findings.
        /// </summary>
        public override void AddResult(
            String path,
            string param,
            String value,
            String info,
            ScanersEnum se,
            RegErrorTypes error,
            String baseKey,
            String subKey,
            String valueName,
            ErrorPriority ep = ErrorPriority.SafelyForRemove)
        {
            base.AddResult(path, param, value, info, se, error, baseKey, subKey, valueName, ep);
            var registryError = new RegistryError(se, error, baseKey, subKey, valueName, ep);
            System.Action add = () =>
            {
                var leaf = new RegInfo(path, 1, path, param, value, registryError, true) { EnableParent = true, Size = 1 };
                RegistryCleaner.FindOrCreate(info).Add(leaf);
            };
            if (RegistryCleaner.Dispatcher.CheckAccess())
                add();
            else
                RegistryCleaner.Dispatcher.Invoke(add);
        }

        /// <summary>
        /// The given subkey path under every user's hive, e.g. "HKEY_USERS\S-1-5-21-…\Software\X".
        /// </summary>
        public static List<string> GetUsersSubKeyNames(string subKeyPath)
        {
            var paths = new List<string>();
            foreach (string user in Registry.Users.GetSubKeyNames())
                paths.Add(Registry.Users.Name + @"\" + user + @"\" + subKeyPath);
            return paths;
        }

        /// <summary>
        /// CSIDL values and Environment.SpecialFolder values are the same numbers.
        /// </summary>
        public static string GetSpecialFolderPath(CSIDL folder)
        {
            return Environment.GetFolderPath((Environment.SpecialFolder)(int)folder);
        }

        /// <summary>
        /// Splits a command line into an existing file and its arguments: a quoted path, or else
        /// the shortest leading part, cut at a space, that names an existing file. False when no
        /// file is found.
        /// </summary>
        public static bool GetPathAndArgs(string commandLine, out string filePath, out string args)
        {
            filePath = args = string.Empty;
            if (string.IsNullOrEmpty(commandLine)) return false;
            var line = ExpandFileString(commandLine.Trim());
            if (line.StartsWith("\""))
            {
                int end = line.IndexOf('"', 1);
                if (end < 0) return false;
                filePath = line.Substring(1, end - 1);
                args = line.Substring(end + 1).Trim();
                return File.Exists(filePath);
            }
            for (int space = line.IndexOf(' '); ; space = line.IndexOf(' ', space + 1))
            {
                var candidate = space < 0 ? line : line.Substring(0, space);
                if (File.Exists(candidate))
                {
                    filePath = candidate;
                    args = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
                    return true;
                }
                if (space < 0) return false;
            }
        }

        /// <summary>
        /// Opens the link in the default browser; false when it cannot be started.
        /// </summary>
        public static bool SafeStartBrowserLink(string link)
        {
            try
            {
                Process.Start(new ProcessStartInfo(link) { UseShellExecute = true });
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Starts the process; false when it cannot be started.
        /// </summary>
        public static bool SafeStartProcess(Process process)
        {
            try
            {
                return process.Start();
            }
            catch
            {
                return false;
            }
        }
    }
}
