using System;
using System.Collections.Generic;
using System.Threading;
using CleanMyPC.Common;
using CleanMyPCService.Helpers;
using Common;
using ReminderSystem.Reminders;
using Alvario.Common;
using Alvario.Common.RegistryUtilities;

namespace CleanMyPCService.ReminderWatchers
{
	/// <summary>
	/// Decides once per Start which after-scan pop-up to show the logged-in user, based on the last
	/// scan's junk size and the system disk.
	/// </summary>
	public class PopupFiring
	{
		private readonly Timer updateTimer;
		private readonly List<string> startedForUsers = new List<string>();

		private readonly object stoppingLockObj = new object();
		private bool stopped = true;

		public PopupFiring()
		{
			updateTimer = new Timer(this.CheckPopupsAndFire, null, Timeout.Infinite, Timeout.Infinite);
		}

		public void ClosePopups()
		{
			if (ActivationApp.IsActivated)
			{
				CmpProcessCreation.StartReminderSystem(GeneratedClassConstants.AfterCleaningPopup, -1);
			}
		}

		/// <summary>
		/// Arms the single check only the first time a given user name is seen. Later Starts for
		/// the same user do nothing.
		/// </summary>
		public void Start()
		{
			lock (stoppingLockObj)
			{
				string currentUserName = Win32API.GetLoggedInUserName();

				if (!startedForUsers.Contains(currentUserName))
				{
					stopped = false;
					startedForUsers.Add(currentUserName);
					updateTimer.Change(TimeSpan.Zero, TimeSpan.FromMilliseconds(Timeout.Infinite));
				}
			}
		}

		public void Stop()
		{
			lock (stoppingLockObj)
			{
				updateTimer.Change(Timeout.Infinite, Timeout.Infinite);
				stopped = true;
			}
		}

		/// <summary>
		/// One-shot: nothing re-arms the timer after this check.
		/// </summary>
		private void CheckPopupsAndFire(object state)
		{
			lock (stoppingLockObj)
			{
				if (stopped)
					return;
			}

			PopupType popupType = PopupType.None;
			long foundSize = 0;
			long hiberFileSize = 0;
			try
			{
				UserSettings.Current.Refresh();

				// -1 means no scan statistic for this user, and then no pop-up.
				long currUserJunkSize = -1;

				CleanMyPCService.Log("Name:"+ Win32API.GetLoggedInUserName());
				ScanStatistic scanStatistic = UserSettings.Current.LastTimeScanned.FindByName(Win32API.GetLoggedInUserName());

				if (scanStatistic != null)
				{
					CleanMyPCService.Log("scanStatistic:" + scanStatistic);
					currUserJunkSize = scanStatistic.FoundSize;
				}

				// Only unactivated or trial installs get these pop-ups.
				if (!ActivationApp.IsActivated || ActivationApp.IsTrial())
				{
					foundSize = currUserJunkSize;
					if (foundSize > 0)
					{
						hiberFileSize = new RegistryHelper().GetHiberfileSize();

						popupType |= PopupType.Junk;
						// Junk plus hibernation file above 2 GiB (2147483648 bytes) adds the
						// Cleaning flag.
						if (foundSize + hiberFileSize > 2147483648L)
						{
							popupType |= PopupType.Cleaning;
						}

						try
						{
							long totalSizeInBytes = SystemProfiler.GetSystemDiskInfo(SystemDiskInfoType.TotalSizeInBytes);
							long freeSizeInBytes = SystemProfiler.GetSystemDiskInfo(SystemDiskInfoType.FreeSpaceSizeInBytes);

							// Example: 100 GB disk with 20 GB free (under 30 GB) and 3 GB of junk
							// (over 2 GB) adds LowDisk.
							if (freeSizeInBytes < 0.3 * totalSizeInBytes && foundSize + hiberFileSize > 0.1 * freeSizeInBytes)
							{
								popupType |= PopupType.LowDisk;
							}
						}
						catch { }
					}
				}
			}
			catch
			{
			}

			// The flags and both sizes are passed so the pop-up can show them.
			if (popupType != PopupType.None)
			{
				if (StartReminder())
				{
					CmpProcessCreation.StartReminderSystem(
						$"PopupType={GeneratedClassConstants.AfterCleaningPopup}|Specified App={(int)popupType}|{foundSize}|{hiberFileSize}", -1);
				}
			}
		}

		/// <summary>
		/// Returns false when the Run entry exists, and deletes that entry. Registry access errors
		/// propagate to the caller.
		/// </summary>
		bool StartReminder()
		{
			bool start = true;

			Microsoft.Win32.RegistryKey regkey = null;
			try
			{
				regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
				if (regkey != null)
				{
					List<string> valueNames = new List<string>(regkey.GetValueNames());
					if (valueNames.Contains(ReminderBackupVersionConstants.ServiceReminderRegistryName))
					{
						start = false;
						regkey.DeleteValue(ReminderBackupVersionConstants.ServiceReminderRegistryName);
					}
				}
			}
			finally
			{
				if (regkey != null)
					regkey.Close();
			}

			return start;
		}
	}
}
