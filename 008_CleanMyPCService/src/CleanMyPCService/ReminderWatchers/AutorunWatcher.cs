using System;
using System.Collections.Generic;
using System.Threading;
using Common;
using Alvario.Modules.Autorun;
using Alvario.Modules.Autorun.StartupManager;
using CleanMyPCService.Helpers;

namespace CleanMyPCService.ReminderWatchers
{
	public class AutorunWatcher : IWatcher
	{
		readonly List<StartupGroupedElement> currentAutorunElements;
		readonly Boxed<bool> firstListUpdate;
		readonly StartupManager startupManager;
		readonly object stopWatcherLockObject;
		readonly Timer updateTimer;

		bool isFirstRun;
		bool isStopped;

		public AutorunWatcher()
		{
			// Created before firstListUpdate is assigned, so the timer state is always null; the
			// timer stays idle until Start.
			updateTimer = new Timer(UpdateAutorunElements, firstListUpdate, Timeout.Infinite, Timeout.Infinite);

			startupManager = StartupManager.GetExecutableVersion();

			currentAutorunElements = new List<StartupGroupedElement>();
			firstListUpdate = new Boxed<bool>(true);
			stopWatcherLockObject = new object();

			isStopped = true;
			isFirstRun = true;
		}

		public void Start()
		{
			lock (stopWatcherLockObject)
			{
				isStopped = false;
				// A one-shot timer firing after 30 s; each run re-arms itself instead of using a
				// period, so runs never overlap.
				updateTimer.Change(TimeSpan.FromSeconds(30), TimeSpan.FromMilliseconds(-1));
            }
		}

		public void Stop()
		{
			lock (stopWatcherLockObject)
			{
				var result = updateTimer.Change(Timeout.Infinite, Timeout.Infinite);
				isStopped = true;
			}
		}

		void UpdateAutorunElements(object state)
		{
			lock (stopWatcherLockObject)
			{
				// The check is made under the lock, but the scan below runs without it, so Stop
				// cannot interrupt a scan already in progress.
				if (isStopped)
					return;
			}
			startupManager.LoadForService();

			foreach (var startupManagerElement in startupManager.Elements)
			{
				// An element counts as known if some previous entry has the same path and no more
				// sub-elements than it does now.
				var isNewStartupElementFound = currentAutorunElements.Find(item =>
				{
					// Sleeps 100 ms per comparison, so a scan takes about list size × 100 ms for
					// each element; 50 known entries cost about 5 s per new element.
					Thread.Sleep(100);
					return startupManagerElement.FilePath == item.FilePath &&
							   startupManagerElement.Elements.Count >= item.Elements.Count;
				}) == null;

				// The first scan only builds the baseline, so items present at startup never
				// trigger a reminder.
				if (!isFirstRun && isNewStartupElementFound && CleanMyPCService.EnableAutorunReminder)
					CmpProcessCreation.StartReminderSystem(string.Format(ClientConstants.ReminderAutorunNotificationFormat,
						ResourceHelper.GetString("x3Content"), startupManagerElement.Value, startupManagerElement.FilePath), -1);
			}

			currentAutorunElements.Clear();
			currentAutorunElements.AddRange(startupManager.Elements);

			// Set on every pass, so a reminder switched off elsewhere is turned back on after the
			// next scan.
			CleanMyPCService.EnableAutorunReminder = true;
			if (isFirstRun)
			{ isFirstRun = false; }

			lock (stopWatcherLockObject)
			{
				// Re-armed only if Stop has not been called meanwhile, so the scan loop ends
				// cleanly.
				if (!isStopped)
					updateTimer.Change(TimeSpan.FromSeconds(30), TimeSpan.FromMilliseconds(-1));
			}
		}
	}
}
