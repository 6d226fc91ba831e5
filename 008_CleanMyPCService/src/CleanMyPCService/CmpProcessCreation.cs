/*
 * Launches the product's desktop executables from the service into a user session. The main
 * program path is read once from the ClassesRoot open command of CmpAutoInvokeFile when the type
 * initializes. Each launcher derives its target executable and working directory from that path
 * and hands them to Win32API.CreateProcessAsUser on the Winsta0\Default desktop. All four
 * launchers share one lock, so only one launch runs at a time. None of them returns a result; the
 * outcome only reaches the log.
 */
using System;
using System.Text;
using System.Security.Principal;
using System.ServiceProcess;
using System.Security.AccessControl;
using Microsoft.Win32;

namespace CleanMyPCService
{
	public class CmpProcessCreation
	{
		public CmpProcessCreation()
		{

		}

		#region Variables
		/// <summary>
		/// Computed once at type initialization. If it is empty, every launcher logs the value and
		/// returns without starting anything.
		/// </summary>
		public static string programName = GetPathToFolder();
		/// <summary>
		/// Shared by all four launch methods so their launches never overlap.
		/// </summary>
		static readonly object StartAppLockObject = new object();
		#endregion

		public static int GetLoggedOnUserSesionId()
		{
			// The unsigned session id is cast to int, so the value 0xFFFFFFFF comes out as -1.
			return (int)Win32API.WTSGetActiveConsoleSessionId();
		}

		public static string GetPathToFolder()
		{
			RegistryKey key = Registry.ClassesRoot;
			try
			{
				var rkeyName = @"CmpAutoInvokeFile\Shell\Open\command";
				var defaultValue = string.Empty;
				var rKey = key.OpenSubKey(rkeyName);
				if(rKey != null)
				{
					// The default value is read by passing an empty name. For a command such as
					// "C:\Dir\App.exe" "%1", splitting on the closing quote plus " "%1" leaves
					// "C:\Dir\App.exe, and Trim strips the remaining quote to give C:\Dir\App.exe.
					return rKey.GetValue(defaultValue).ToString().Split(new[] { "\" \"%1\"" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim(new[] { '"' });
				}
			}
			catch
			{
			}
			// Reached when the key is missing, or when reading or splitting the value throws, for
			// example because the default value is absent.
			return string.Empty;
		}

		public static void StartCleanMyPC(string parameters)
		{
			lock(StartAppLockObject)
			{
				CleanMyPCService.Log("Start CleanMyPCApp");
				String AppExePath = programName;
				CleanMyPCService.Log("programName is equal to: " + (programName ?? "null"));
				if(!string.IsNullOrEmpty(AppExePath))
				{
					StringBuilder dResult = new StringBuilder();
					// A path without any backslash is skipped silently.
					int slash = AppExePath.LastIndexOf('\\');
					if(slash != -1)
					{
						// The directory is taken without its trailing backslash, so the call
						// appends one; the other launchers keep the backslash by using slash + 1.
						string exeWorkDir = AppExePath.Substring(0, slash);
						CleanMyPCService.Log("StartCleanMyPC workDir " +
											 exeWorkDir);
						// The session argument is -1, the same as StartReminderSystem's default.
						// The bool result is not checked; only dResult is logged.
						bool result = Win32API.CreateProcessAsUser(AppExePath, parameters, exeWorkDir + @"\", @"Winsta0\Default", out dResult, -1);
						CleanMyPCService.Log("WTSGetActiveConsoleSessionId result: " + dResult);
					}
				}
			}
		}

		public static void StartCleanMyPCDropAgent(string parameters, int sessionId)
		{
			lock(StartAppLockObject)
			{
				CleanMyPCService.Log("Start CleanMyPCDropAgent");
				String AppExePath = programName;
				CleanMyPCService.Log("programName is equal to: " + (programName ?? "null"));
				if(!string.IsNullOrEmpty(AppExePath))
				{
					StringBuilder dResult = new StringBuilder();
					int slash = AppExePath.LastIndexOf('\\');
					if(slash != -1)
					{
						string exeWorkDir = AppExePath.Substring(0, slash + 1);
						// The helper sits in a CmpDropSwipe subfolder beside the main exe. For
						// example, C:\Dir\App.exe gives
						// C:\Dir\CmpDropSwipe\SecureEraseDropAgentApp.exe, with C:\Dir\ as the
						// working directory.
						AppExePath = exeWorkDir + @"CmpDropSwipe\SecureEraseDropAgentApp.exe";
						CleanMyPCService.Log("StartCleanMyPCDropAgent workDir " +
											 exeWorkDir);
						bool result = Win32API.CreateProcessAsUser(AppExePath, parameters, exeWorkDir, @"Winsta0\Default", out dResult, sessionId);
						CleanMyPCService.Log("WTSGetActiveConsoleSessionId result: " + dResult);
					}
				}
			}
		}

		public static void StartCleanMyPCSystemInterop(string parameters, int sessionId)
		{
			lock(StartAppLockObject)
			{
				CleanMyPCService.Log("Start CleanMyPCSystemInterop");
				String AppExePath = programName;
				CleanMyPCService.Log("programName is equal to: " + (programName ?? "null"));
				if(!string.IsNullOrEmpty(AppExePath))
				{
					StringBuilder dResult = new StringBuilder();
					int slash = AppExePath.LastIndexOf('\\');
					if(slash != -1)
					{
						string exeWorkDir = AppExePath.Substring(0, slash + 1);
						// Same subfolder as the drop agent, but a different executable. The
						// working directory is still the main exe's folder.
						AppExePath = exeWorkDir + @"CmpDropSwipe\CmpSystemInteropApp.exe";
						CleanMyPCService.Log("StartCleanMyPCDropAgent workDir " +
											 exeWorkDir);
						bool result = Win32API.CreateProcessAsUser(AppExePath, parameters, exeWorkDir, @"Winsta0\Default", out dResult, sessionId);
						CleanMyPCService.Log("WTSGetActiveConsoleSessionId result: " + dResult);
					}
				}
			}
		}

		public static void StartReminderSystem(string parameters, int sessionId = -1)
		{
			lock(StartAppLockObject)
			{
				CleanMyPCService.Log("Start CleanMyPC Reminder System APPLICATION");
				String AppExePath = programName;
				CleanMyPCService.Log("programName is equal to: " + (programName ?? "null"));
				if(!string.IsNullOrEmpty(AppExePath))
				{
					StringBuilder dResult = new StringBuilder();
					int slash = AppExePath.LastIndexOf('\\');
					if(slash != -1)
					{
						string exeWorkDir = AppExePath.Substring(0, slash + 1);
						// This executable sits directly beside the main exe rather than in the
						// subfolder.
						AppExePath = exeWorkDir + @"CmpReminders.exe";
						CleanMyPCService.Log("StartReminderSystem workDir " +
											 exeWorkDir);
						bool result = Win32API.CreateProcessAsUser(AppExePath, parameters, exeWorkDir, @"Winsta0\Default", out dResult, sessionId);
						CleanMyPCService.Log("WTSGetActiveConsoleSessionId result: " + dResult);
					}
				}
			}
		}
	}
}
