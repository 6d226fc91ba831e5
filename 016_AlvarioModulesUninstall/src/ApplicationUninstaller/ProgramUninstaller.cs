using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.Explorer;

namespace Alvario.Modules.Uninstall.ApplicationUninstaller
{
    /// <summary>
    /// Runs a program's own uninstaller (msiexec for a Windows Installer package) and waits until
    /// it exits or the token is cancelled.
    /// </summary>
    public class ProgramUninstaller
    {
        public event EventHandler<UnistallTypeMapperEventArgs> WaitingForProcess;

        public UninstallObjectState Uninstall(IInstalledProgramModel program, CancellationToken token)
        {
            if (string.IsNullOrEmpty(program.UninstallFileString))
            {
                return UninstallObjectState.WithoutUninstaller;
            }

            try
            {
                // Shell execution lets an uninstaller that asks for elevation show its prompt.
                using (var process = Process.Start(new ProcessStartInfo(program.UninstallFileString, program.Arguments ?? string.Empty) { UseShellExecute = true }))
                {
                    WaitingForProcess?.Invoke(this, new UnistallTypeMapperEventArgs(Path.GetFileNameWithoutExtension(program.UninstallFileString)));
                    while (process != null && !process.WaitForExit(500))
                    {
                        if (token.IsCancellationRequested)
                        {
                            return UninstallObjectState.NotUninstalled;
                        }
                    }

                    return process == null || process.ExitCode == 0 ? UninstallObjectState.Uninstalled : UninstallObjectState.NotUninstalled;
                }
            }
            catch (Exception)
            {
                // Not found, or the elevation prompt was declined.
                return UninstallObjectState.Error;
            }
        }
    }
}
