using System;
using System.Diagnostics;
using System.IO;
using Common;
using Common.Helper;

namespace ReminderSystem.Reminders
{
    /// <summary>
    /// Starts the main program, which is installed beside the reminder program, from a reminder's
    /// button.
    /// </summary>
    public static class CleanMyPcLauncher
    {
        /// <summary>
        /// Opens the main program, whose main screen leads to the file scan. False when it could
        /// not be started.
        /// </summary>
        public static bool ActionScanFiles()
        {
            string exeFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProcessNames.CleanMyPc + ".exe");
            return HelpfulClass.SafeStartProcess(new Process { StartInfo = { FileName = exeFile, WorkingDirectory = Path.GetDirectoryName(exeFile) } });
        }
    }
}
