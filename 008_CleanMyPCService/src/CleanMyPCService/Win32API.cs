using System;
using System.Runtime.InteropServices;
using System.Text;
using Common;

namespace CleanMyPCService
{
    /// <summary>
    /// What the service needs of Windows to reach the user: the console session, the user logged on
    /// and starting a program in a user's session as that user.
    /// </summary>
    public static class Win32API
    {
        private const uint CreateUnicodeEnvironment = 0x00000400;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct STARTUPINFO
        {
            public int cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public int dwX, dwY, dwXSize, dwYSize, dwXCountChars, dwYCountChars, dwFillAttribute, dwFlags;
            public short wShowWindow, cbReserved2;
            public IntPtr lpReserved2, hStdInput, hStdOutput, hStdError;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct PROCESS_INFORMATION
        {
            public IntPtr hProcess, hThread;
            public int dwProcessId, dwThreadId;
        }

        /// <summary>
        /// 0xFFFFFFFF while no user session is attached to the console.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern uint WTSGetActiveConsoleSessionId();

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSQueryUserToken(uint sessionId, out IntPtr token);

        [DllImport("userenv.dll", SetLastError = true)]
        private static extern bool CreateEnvironmentBlock(out IntPtr environment, IntPtr token, bool inherit);

        [DllImport("userenv.dll")]
        private static extern bool DestroyEnvironmentBlock(IntPtr environment);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "CreateProcessAsUserW")]
        private static extern bool CreateProcessAsUserNative(IntPtr token, string applicationName, StringBuilder commandLine, IntPtr processAttributes,
            IntPtr threadAttributes, bool inheritHandles, uint creationFlags, IntPtr environment, string currentDirectory,
            ref STARTUPINFO startupInfo, out PROCESS_INFORMATION processInformation);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr handle);

        public static string GetLoggedInUserName() => SystemProfiler.GetLoggedInUserName();

        /// <summary>
        /// Starts the program with the parameters as the user of the session (-1: the console
        /// session), on the given desktop, in that user's environment. The result tells the new
        /// process id, or the step that failed and its Windows error.
        /// </summary>
        public static bool CreateProcessAsUser(string applicationPath, string parameters, string workingDirectory, string desktop, out StringBuilder result, int sessionId)
        {
            result = new StringBuilder();
            uint session = sessionId < 0 ? WTSGetActiveConsoleSessionId() : (uint)sessionId;
            if (!WTSQueryUserToken(session, out IntPtr token))
            {
                result.Append("WTSQueryUserToken(" + session + ") failed: " + Marshal.GetLastWin32Error());
                return false;
            }

            IntPtr environment = IntPtr.Zero;
            try
            {
                CreateEnvironmentBlock(out environment, token, false);
                STARTUPINFO startupInfo = new STARTUPINFO { cb = Marshal.SizeOf(typeof(STARTUPINFO)), lpDesktop = desktop };
                StringBuilder commandLine = new StringBuilder("\"" + applicationPath + "\" " + parameters);
                if (!CreateProcessAsUserNative(token, applicationPath, commandLine, IntPtr.Zero, IntPtr.Zero, false, CreateUnicodeEnvironment,
                    environment, workingDirectory, ref startupInfo, out PROCESS_INFORMATION processInformation))
                {
                    result.Append("CreateProcessAsUser failed: " + Marshal.GetLastWin32Error());
                    return false;
                }

                result.Append("session " + session + ", process " + processInformation.dwProcessId);
                CloseHandle(processInformation.hThread);
                CloseHandle(processInformation.hProcess);
                return true;
            }
            finally
            {
                if (environment != IntPtr.Zero)
                    DestroyEnvironmentBlock(environment);
                CloseHandle(token);
            }
        }
    }
}
