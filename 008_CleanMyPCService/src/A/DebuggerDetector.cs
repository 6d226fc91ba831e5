using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace A
{
	/// <summary>
	/// Runs several independent debugger checks and reports true on the first that fires.
	/// </summary>
	sealed class DebuggerDetector
	{
		internal const uint ProcessQueryInformation = 0x00000400;
		internal const uint ProcessDupHandle = 0x00000040;
		internal const int ProcessBasicInformationClass = 0;

		[DllImport("kernel32.dll", EntryPoint = "SetLastError", ExactSpelling = true)]
		internal static extern void SetLastError(uint errorCode);

		[DllImport("kernel32.dll", EntryPoint = "CloseHandle", ExactSpelling = true)]
		internal static extern int CloseHandle(IntPtr handle);

		[DllImport("kernel32.dll", EntryPoint = "OpenProcess", ExactSpelling = true)]
		internal static extern IntPtr OpenProcess(uint desiredAccess, int inheritHandle, uint processId);

		[DllImport("kernel32.dll", EntryPoint = "GetCurrentProcessId", ExactSpelling = true)]
		internal static extern uint GetCurrentProcessId();

		[DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern IntPtr LoadLibrary(string fileName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern QueryInformationProcessDelegate GetQueryInformationProcessAddress(IntPtr module, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern QueryDebugPortDelegate GetQueryDebugPortAddress(IntPtr module, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern CheckRemoteDebuggerPresentDelegate GetCheckRemoteDebuggerPresentAddress(IntPtr module, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern IsDebuggerPresentDelegate GetIsDebuggerPresentAddress(IntPtr module, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern OutputDebugStringDelegate GetOutputDebugStringAddress(IntPtr module, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern EnumWindowsDelegate GetEnumWindowsAddress(IntPtr module, string procName);

		[DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Auto)]
		internal static extern int GetClassName(IntPtr window, StringBuilder className, int maxCount);

		[StructLayout(LayoutKind.Sequential)]
		internal sealed class ProcessBasicInformation
		{
			internal IntPtr ExitStatus;
			internal IntPtr PebBaseAddress;
			internal IntPtr AffinityMask;
			internal IntPtr BasePriority;
			internal IntPtr UniqueProcessId;
			internal IntPtr InheritedFromUniqueProcessId;
		}

		internal delegate int QueryDebugPortDelegate(IntPtr ProcessHandle, int ProcessInformationClass, out uint debugPort, uint ProcessInformationLength, out uint ReturnLength);
		internal delegate void OutputDebugStringDelegate([MarshalAs(UnmanagedType.LPStr)] string lpOutputString);
		internal delegate int CheckRemoteDebuggerPresentDelegate(IntPtr hProcess, ref int pbDebuggerPresent);
		internal delegate int QueryInformationProcessDelegate(IntPtr ProcessHandle, int ProcessInformationClass, DebuggerDetector.ProcessBasicInformation ProcessInformation, uint ProcessInformationLength, out uint ReturnLength);
		internal delegate int EnumWindowsProc(IntPtr wnd, IntPtr lParam);
		internal delegate int IsDebuggerPresentDelegate();
		internal delegate int EnumWindowsDelegate(EnumWindowsProc lpEnumFunc, IntPtr lParam);

		static bool debuggerWindowFound;

		/// <summary>
		/// EnumWindows callback; returning 0 stops the enumeration once a matching class is seen,
		/// and 1 continues it.
		/// </summary>
		static int EnumWindowsCallback(IntPtr window, IntPtr lParam)
		{
			// Built on every call, so the class-name list is rebuilt for each enumerated window.
			string[] debuggerClassNames = new string[] { ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(12351) };
			string className = GetWindowClassName(window);

			foreach (string debuggerClassName in debuggerClassNames)
			{
				// Case-insensitive comparison, so class names match regardless of casing.
				if (String.Compare(className, debuggerClassName, true) == 0)
				{
					// Stored in a static field because the callback has no other way back to the
					// caller; concurrent checks would share this flag.
					debuggerWindowFound = true;
					return 0;
				}
			}

			return 1;
		}

		internal static string GetWindowClassName(IntPtr window)
		{
			// A 260-character buffer; longer class names are truncated by GetClassName, and the
			// returned length is not used.
			StringBuilder className = new StringBuilder(260);
			int length = GetClassName(window, className, className.Capacity);
			return className.ToString();
		}

		/// <summary>
		/// Throws a plain Exception rather than a specific type, so callers can only catch it
		/// generically.
		/// </summary>
		internal static void ThrowIfDebuggerAttached()
		{
			if (IsDebuggerAttached())
			{
				string message = ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(12366);
				throw new Exception(string.Format(ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(12383), message));
			}
		}

		/// <summary>
		/// Any exception inside the checks is swallowed, so a failing check counts as "no debugger"
		/// and the method never throws.
		/// </summary>
		internal static bool IsDebuggerAttached()
		{
			try
			{
				if (Debugger.IsAttached)
					return true;

				// The module handle is reused for the remote-debugger lookup below and is never
				// freed.
				IntPtr module = LoadLibrary(ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(12502));
				IsDebuggerPresentDelegate isDebuggerPresent = GetIsDebuggerPresentAddress(module, ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(12527));

				if (isDebuggerPresent != null)
				{
					if (isDebuggerPresent() != 0)
						return true;
				}

				uint processId = GetCurrentProcessId();

				// A zero handle skips the remote check without failing the whole method.
				IntPtr processHandle = OpenProcess(ProcessQueryInformation, 0, processId);

				if (processHandle != IntPtr.Zero)
				{
					try
					{
						CheckRemoteDebuggerPresentDelegate checkRemoteDebuggerPresent = GetCheckRemoteDebuggerPresentAddress(module, ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(12562));

						if (checkRemoteDebuggerPresent != null)
						{
							int debuggerPresent = 0;
							// Both the call result and the out flag must be nonzero; a failed call
							// leaves the flag at 0.
							if (checkRemoteDebuggerPresent(processHandle, ref debuggerPresent) != 0 && debuggerPresent != 0)
								return true;
						}
					}
					finally
					{
						// The finally block closes the handle even when the method returns true
						// from inside the try.
						int closeResult = CloseHandle(processHandle);
					}
				}

				bool invalidHandleTrapped = false;
				try
				{
					// A fixed, invalid handle; normally CloseHandle just returns 0, and only an
					// exception raised here counts as a hit.
					int invalidCloseResult = CloseHandle(new IntPtr(0x12345678));
				}
				catch
				{
					invalidHandleTrapped = true;
				}
				if (invalidHandleTrapped)
					return true;

				try
				{
					IntPtr windowModule = LoadLibrary(ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(12615));

					EnumWindowsDelegate enumWindows = GetEnumWindowsAddress(windowModule, ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(12636));

					if (enumWindows != null)
					{
						// Reset before enumeration because the flag is static and would keep the
						// result of an earlier run.
						debuggerWindowFound = false;
						int enumResult = enumWindows(EnumWindowsCallback, IntPtr.Zero);
						if (debuggerWindowFound)
							return true;
					}
				}
				catch
				{
				}
			}
			catch
			{
			}
			return false;
		}
	}
}
