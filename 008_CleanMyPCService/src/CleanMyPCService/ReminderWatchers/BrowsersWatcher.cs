using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using CleanMyPC.Common;
using CleanMyPCService.Helpers;
using CleanMyPCService.ReminderWatchers.Utilities;
using Common.Helpers.Browser;
using Alvario.Modules.Logging.Loggers;
using Action = System.Action;
using Thread = System.Threading.Thread;

namespace CleanMyPCService.ReminderWatchers
{
	/// <summary>
	/// Watches known browser processes in each session and raises a browser-closed reminder when a
	/// browser seen running in a session is no longer found there. Polls once a minute on a
	/// one-shot timer.
	/// </summary>
	public class BrowsersWatcher : IWatcher
	{
		/// <summary>
		/// Per-browser running state kept separately for each session, so closing a browser in one
		/// session does not hide it in another.
		/// </summary>
		private sealed class ExtendedBrowserInfo
		{
			private ExtendedBrowserInfo() { }

			public BrowserInfo Browser { get; set; }

			public Dictionary<int, bool> IsInUseBySession { get; } = new Dictionary<int, bool>();

			public static List<ExtendedBrowserInfo> GetAllKnownInfos()
			{
				List<ExtendedBrowserInfo> res = new List<ExtendedBrowserInfo>();

				List<BrowserInfo> infos = BrowserInfo.GetAllKnownInfos();
				for (int i = 0; i < infos.Count; i++)
					res.Add(new ExtendedBrowserInfo { Browser = infos[i] });

				return res;
			}

			public static ExtendedBrowserInfo GetInfo(KnownBrowsers browser)
			{
				return new ExtendedBrowserInfo { Browser = BrowserInfo.GetInfo(browser) };
			}

			/// <summary>
			/// A session never seen before counts as not in use, so no reminder fires for it.
			/// </summary>
			public bool GetIsInUse(int sessionId)
			{
				if (!IsInUseBySession.TryGetValue(sessionId, out bool res))
					res = false;

				return res;
			}

			public void SetIsInUse(int sessionId, bool isInUse)
			{
				IsInUseBySession[sessionId] = isInUse;
			}
		}

		private readonly Timer updateTimer;
		private List<ExtendedBrowserInfo> browserInfos;

		private readonly object stoppingLockObj = new object();
		private bool stopped = true;

		public BrowsersWatcher()
		{
			// Created disabled; Start arms it. Each callback re-arms it, so ticks never overlap.
			updateTimer = new Timer(this.UpdateBrowserInfos, null, Timeout.Infinite, Timeout.Infinite);
		}


		public void Start()
		{
			lock (stoppingLockObj)
			{
				stopped = false;
				updateTimer.Change(TimeSpan.Zero, TimeSpan.FromMilliseconds(Timeout.Infinite));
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
		/// Marks every session with a matching process as in use. Any session that was in use and
		/// now has none gets one reminder, then is reset to false so it fires only once per close.
		/// </summary>
		private void CheckForClosedBrowsers()
		{
			foreach (ExtendedBrowserInfo info in browserInfos)
			{
				Process[] browsers = Process.GetProcessesByName(info.Browser.ProcessName);

				string browserLocation = info.Browser.InstallLocation;

				HashSet<int> activeSessions = new HashSet<int>();
				foreach (Process browser in browsers)
				{
					// With a known install location, processes of the same name running from
					// elsewhere are skipped.
					if (!String.IsNullOrWhiteSpace(browserLocation))
					{
						// Reading MainModule can throw for processes the service cannot open. Such
						// a process is still counted, not skipped.
						try
						{
							if (!CompareLocations(browserLocation, Path.GetDirectoryName(browser.MainModule.FileName)))
								continue;
						}
						catch { }
					}

					int sessionId = browser.SessionId;
					info.SetIsInUse(sessionId, true);
					activeSessions.Add(sessionId);
				}

				// Keys are copied first because SetIsInUse writes to the dictionary inside the
				// loop.
				List<int> sessionIds = new List<int>(info.IsInUseBySession.Keys);
				foreach (int sessionId in sessionIds)
				{
					if (!activeSessions.Contains(sessionId))
					{
						if (info.GetIsInUse(sessionId) && CleanMyPCService.EnableBrowserReminder)
						{
							CmpProcessCreation.StartReminderSystem(
								$"PopupType={GeneratedClassConstants.BrowserClosedPopup}|Specified App={info.Browser.KnownBrowser}", sessionId);
						}
						info.SetIsInUse(sessionId, false);
					}
				}
				Thread.Sleep(100);
			}

			// Set back to true after every pass. Anything that clears the flag therefore
			// suppresses reminders for one pass only.
			CleanMyPCService.EnableBrowserReminder = true;
		}

		/// <summary>
		/// Compares only the common leading segments, so "C:\A" matches "C:\A\B". One path being a
		/// prefix of the other counts as the same location.
		/// </summary>
		bool CompareLocations(string installLocation, string processLocation)
		{
			string[] installParts = NormalizePath(installLocation).Split('\\');
			string[] processParts = NormalizePath(processLocation).Split('\\');

			for (int i = 0; i < Math.Min(installParts.Length, processParts.Length); i++)
			{
				if (installParts.Length > i)
				{
					if (processParts.Length > i)
					{
						if (installParts[i] != processParts[i])
							return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Allowed unless the termination alert was shown within the last 5 minutes. Settings are
		/// reloaded first to pick up changes from other processes.
		/// </summary>
		bool IsCanShow()
		{
			UserSettings.Current.Invalidate(false);
			if (UserSettings.Current.LastTimeTerminationAlertWasShownDate.HasValue)
			{
				if ((DateTime.Now - UserSettings.Current.LastTimeTerminationAlertWasShownDate.Value).TotalMinutes > 5)
					return true;

				else
					return false;
			}
			else
				return true;
		}

		/// <summary>
		/// Goes through Uri so that file URIs and plain paths give the same local path. Upper-cased
		/// so the comparison ignores case.
		/// </summary>
		string NormalizePath(string path)
		{
			return Path.GetFullPath(new Uri(path).LocalPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).ToUpperInvariant();
		}

		private void UpdateBrowserInfos(object state)
		{
			lock (stoppingLockObj)
			{
				if (stopped)
					return;
			}

			try
			{
				if (!IsCanShow())
				{
					// Dropping the cache means the browser list, and all per-session state, is
					// rebuilt on the next allowed tick. No reminder fires for browsers that closed
					// meanwhile.
					browserInfos = null;
					return;
				}

				try
				{
					if (browserInfos == null)
						browserInfos = ExtendedBrowserInfo.GetAllKnownInfos();
				}
				catch (Exception e)
				{
					LoggerBase<LoggersWs>.Current.LogError("Failed to update browser infos", e);
				}

				CheckForClosedBrowsers();
			}
			catch (Exception e)
			{
				LoggerBase<LoggersWs>.Current.LogError("Failed to complete full update of browser infos", e);
			}
			finally
			{
				lock (stoppingLockObj)
				{
					// Re-armed only while still started, so a Stop during a tick is not undone.
					if (!stopped)
						updateTimer.Change(TimeSpan.FromSeconds(60), TimeSpan.FromMilliseconds(Timeout.Infinite));
				}
			}
		}
	}
}
