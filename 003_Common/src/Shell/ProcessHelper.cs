using System.Diagnostics;

namespace Common.Shell
{
    public static class ProcessHelper
    {
        /// <summary>
        /// Runs the command line (a program, quoted when it holds spaces, then its arguments)
        /// without a window and waits up to timeoutMs for it to end; true when it ended in time
        /// with exit code 0.
        /// </summary>
        public static bool Exec(string commandLine, int timeoutMs)
        {
            string fileName, arguments;
            commandLine = commandLine.Trim();
            int end = commandLine.StartsWith("\"") ? commandLine.IndexOf('"', 1) : commandLine.IndexOf(' ');
            if (end < 0)
            {
                fileName = commandLine.Trim('"');
                arguments = string.Empty;
            }
            else
            {
                fileName = commandLine.Substring(0, end + (commandLine.StartsWith("\"") ? 1 : 0)).Trim('"');
                arguments = commandLine.Substring(end + 1).Trim();
            }
            try
            {
                using (var process = Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false, CreateNoWindow = true }))
                {
                    return process != null && process.WaitForExit(timeoutMs) && process.ExitCode == 0;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
