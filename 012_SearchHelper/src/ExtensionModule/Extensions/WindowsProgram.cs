using System;
using System.Diagnostics;
using System.IO;

namespace SearchHelper.ExtensionModule.Extensions
{
    /// <summary>
    /// Installed program entry, read from the uninstall list. It is removed by its own uninstall
    /// command, run as the uninstall module runs it.
    /// </summary>
    public class WindowsProgram : Extension
    {
        [GetSpecialExtensionNames("UninstallString")]
        public string UninstallString { get; set; }

        [GetSpecialExtensionNames("WindowsInstaller")]
        public string WindowsInstaller { get; set; }

        /// <summary>
        /// Runs the uninstall command and waits until it exits; true when it ends with code 0. A
        /// Windows Installer package is removed by msiexec with its product code, the entry's key
        /// name; any other command is split into the file and its arguments.
        /// </summary>
        public override bool Remove()
        {
            string command = UninstallString?.Trim() ?? string.Empty;
            string file = command, arguments = string.Empty;
            int end = command.StartsWith("\"") ? command.IndexOf('"', 1) : -1;
            int exe = command.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
            if (WindowsInstaller == "1")
            {
                file = "msiexec.exe";
                arguments = "/x" + RegistryKeys[0].Substring(RegistryKeys[0].LastIndexOf('\\') + 1);
            }
            else if (end > 0)
            {
                file = command.Substring(1, end - 1);
                arguments = command.Substring(end + 1).Trim();
            }
            else if (exe > 0 && !File.Exists(command))
            {
                file = command.Substring(0, exe + 4);
                arguments = command.Substring(exe + 4).Trim();
            }

            if (file.Length == 0)
                return false;

            try
            {
                // Shell execution lets an uninstaller that asks for elevation show its prompt.
                using (var process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = true }))
                {
                    process?.WaitForExit();
                    return process == null || process.ExitCode == 0;
                }
            }
            catch (Exception)
            {
                // Not found, or the elevation prompt was declined.
                return false;
            }
        }
    }
}
