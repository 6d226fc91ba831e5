using System;
using System.Collections.Generic;
using System.Threading;
using CleanMyPC.Common;
using CleanMyPCService.Helpers;
using CleanMyPCService.WCFServices.TrashMonitor;
using Alvario.Common.Helper.RecycleBin;

namespace CleanMyPCService.ReminderWatchers
{
	/// <summary>
	/// Collects paths reported as deleted and shows one trash pop-up per burst. Skipped while the
	/// automatic-cleanup window is open.
	/// </summary>
	public class RecycledFilesWatcher : IWatcher
	{
		private readonly Timer notifyTimer;
		private bool otherWindowShown;
		private readonly object listUsageLockObj = new object();
		private readonly object otherWindowShowingClosingLockObj = new object();

		private readonly List<string> recycledFilesAndFolders = new List<string>();

		private readonly object stoppingLockObj = new object();
		private bool stopped = true;

		public RecycledFilesWatcher()
		{
			notifyTimer = new Timer(this.NotifyFilesDeleted, null, Timeout.Infinite, Timeout.Infinite);

			// Subscribed in the constructor so the handler follows the service instance even when
			// it is replaced later.
			TrashMonitorNTService.InstanceChanged += this.TrashMonitorNtServiceInstanceChanged;

			TrashMonitorNTService nTService = TrashMonitorNTService.Instance;
			if (nTService != null)
				nTService.AutomaticCleanupWindowIsOpenChanged += this.TrashMonitorNtServiceAutomaticCleanupWindowIsOpenChanged;
		}

		public void Start()
		{
			lock (stoppingLockObj)
			{
				// Subscribed under the lock so Start and Stop cannot interleave. Calling Start
				// twice would subscribe twice.
				CleanMyPCWacther.FileSystemEntryDeleted += this.CleanMyPcWactherFileSystemEntryDeleted;

				stopped = false;
			}
		}

		public void Stop()
		{
			lock (stoppingLockObj)
			{
				stopped = true;

				CleanMyPCWacther.FileSystemEntryDeleted -= this.CleanMyPcWactherFileSystemEntryDeleted;
			}
		}

		/// <summary>
		/// Each deletion restarts the 2-second timer, so a burst of deletions produces one
		/// notification.
		/// </summary>
		void CleanMyPcWactherFileSystemEntryDeleted(string path)
		{
			lock (listUsageLockObj)
			{
				recycledFilesAndFolders.Add(path);
				notifyTimer.Change(TimeSpan.FromSeconds(2), TimeSpan.FromMilliseconds(Timeout.Infinite));
			}
		}

		void NotifyFilesDeleted(object state)
		{
			// Extra second lets late deletions of the same burst join the batch.
			Thread.Sleep(TimeSpan.FromSeconds(1));

			lock (stoppingLockObj)
			{
				if (stopped)
					return;
			}

			List<string> filesClone = new List<string>();

			// Taken and cleared under the lock so paths added meanwhile go to the next batch.
			lock (listUsageLockObj)
			{
				filesClone.AddRange(recycledFilesAndFolders);
				recycledFilesAndFolders.Clear();
			}

			if (filesClone.Count <= 0)
				return;

			// A single shortcut file gets a pop-up naming it. This path ignores the open cleanup
			// window.
			if (filesClone.Count == 1)
			{
				if (filesClone[0].EndsWith(RecycledFileInfo.LnkFileExtension))
				{
					CmpProcessCreation.StartReminderSystem(
						$"PopupType={GeneratedClassConstants.ShowDeletingTrashPopup}|Specified App={filesClone[0]}", -1);
					return;
				}
			}

			lock (otherWindowShowingClosingLockObj)
			{
				if (otherWindowShown)
					return;
			}

			// For several items only the count is passed.
			CmpProcessCreation.StartReminderSystem(
				$"PopupType={GeneratedClassConstants.ShowDeletingTrashPopup}|Specified App={filesClone.Count}", -1);
		}

		private void TrashMonitorNtServiceAutomaticCleanupWindowIsOpenChanged(bool newState)
		{
			lock (otherWindowShowingClosingLockObj)
				otherWindowShown = newState;
		}

		/// <summary>
		/// Moves the window-state subscription from the old instance to the new one, so events are
		/// not received twice or lost.
		/// </summary>
		void TrashMonitorNtServiceInstanceChanged(TrashMonitorNTService newInstance, TrashMonitorNTService oldInstance)
		{
			if (oldInstance != null)
				oldInstance.AutomaticCleanupWindowIsOpenChanged -= this.TrashMonitorNtServiceAutomaticCleanupWindowIsOpenChanged;

			if (newInstance != null)
				newInstance.AutomaticCleanupWindowIsOpenChanged += this.TrashMonitorNtServiceAutomaticCleanupWindowIsOpenChanged;
		}
	}
}
