/*
 * Sends My Computer scan and cleanup analytics. ScanStarted and CleanupStarted record a start
 * time. The completion and interruption methods send a size in megabytes and the seconds elapsed
 * since that one shared start time. Starting a scan and then a cleanup overwrites the time, so
 * durations always measure from the latest start.
 */
using CleanMyPC.Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using System;


namespace CleanMyPC.Analytics
{
	public class MyComputerAnalytics
	{
		// My Computer
		public MyComputerAnalytics()
		{
		}

		public void CleanupCompleted(long currentSize)
		{
			// The division gives fractional MB and Convert.ToInt64 rounds half to even. For
			// example, 1,572,864 bytes is 1.5 MB and becomes 2, while 2,621,440 bytes is 2.5 MB
			// and also becomes 2.
			long mBytes = Convert.ToInt64(currentSize / 1048576.0); // bytes to MB
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputerViewMainWindow, CategoryAnalytics.MyComputerViewMainWindow,
				ActionAnalytics.MyComputerCleanIssuesAMountToClean, "", mBytes);

			// If no start method was called, this counts from construction of the object.
			// Convert.ToInt32 rounds the seconds.
			var d = (DateTime.Now - timeStartScanForAnalytics).TotalSeconds;
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputerViewMainWindow, CategoryAnalytics.MyComputerViewMainWindow,
				ActionAnalytics.MyComputerCleanIssuesAMountToClean, "Scan seconds", Convert.ToInt32(d));
		}

		public void CleanupInterrupted(long currentSize, bool isLimit)
		{
			var mBytes = Convert.ToInt64(currentSize / 1048576.0); // bytes to MB
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputerViewMainWindow, CategoryAnalytics.MyComputerViewMainWindow,
				ActionAnalytics.MyComputerInterrupted, "", mBytes);
			var d = (DateTime.Now - timeStartScanForAnalytics).TotalSeconds;
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputerViewMainWindow, CategoryAnalytics.MyComputerViewMainWindow,
				ActionAnalytics.MyComputerInterrupted, "Scan seconds", Convert.ToInt32(d));

			// A cleanup stopped by the trial limit adds a third event with the TrialLimit detail.
			if (isLimit)
				AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputerViewMainWindow, CategoryAnalytics.MyComputerViewMainWindow,
					ActionAnalytics.MyComputerInterrupted, Analytics.Detail.TrialLimit);
		}

		public void CleanupStarted()
		{
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputerViewMainWindow, CategoryAnalytics.MyComputerViewMainWindow,
				ActionAnalytics.MyComputerTryCleanIssues);
			timeStartScanForAnalytics = DateTime.Now;
		}

		public void ScanCompleted(long currentSize)
		{
			var mBytes = Convert.ToInt64(currentSize / 1048576.0);
			// A FullScanTotal of 0 reports the scan as the first one; any other value reports it
			// as a rescan.
			if (RegistryValueHelper.FullScanTotal() == 0)
				AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputerViewMainWindow, CategoryAnalytics.MyComputerViewMainWindow,
					ActionAnalytics.MyComputerScanIssuesAMount, "", mBytes);
			else
				AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputerViewMainWindow, CategoryAnalytics.MyComputerViewMainWindow,
					ActionAnalytics.MyComputerRescanIssuesAMount, "", mBytes);

			var d = (DateTime.Now - timeStartScanForAnalytics).TotalSeconds;
			// The duration event uses the rescan action for first scans as well.
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputerViewMainWindow, CategoryAnalytics.MyComputerViewMainWindow,
				ActionAnalytics.MyComputerRescanIssuesAMount, "Scan seconds", Convert.ToInt32(d));
		}

		public void ScanInterrupted(long currentSize)
		{
			var mBytes = Convert.ToInt64(currentSize / 1048576.0);
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputerViewMainWindow, CategoryAnalytics.MyComputerViewMainWindow,
				ActionAnalytics.MyComputerInterruptedIssuesAMount, "", mBytes);

			var d = (DateTime.Now - timeStartScanForAnalytics).TotalSeconds;
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputerViewMainWindow, CategoryAnalytics.MyComputerViewMainWindow,
				ActionAnalytics.MyComputerInterruptedIssuesAMount, "Scan seconds", Convert.ToInt32(d));
		}

		public void ScanStarted()
		{
			AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputerViewMainWindow, CategoryAnalytics.MyComputerViewMainWindow,
				ActionAnalytics.MyComputerTryIssues);
			timeStartScanForAnalytics = DateTime.Now;
		}

		public void SelectedMenuItem(SelectedType selectedType)
		{
			AnalyticsTracker.Current.SendScreen(ScreensAnalytics.MyComputerViewMainWindow);

			switch (selectedType)
			{
				case SelectedType.LeftClick:
					AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputerViewMainWindow, CategoryAnalytics.MyComputerViewMainWindow, ActionAnalytics.MenuItemSelected, Analytics.Detail.LeftClick);
					break;
				case SelectedType.ContextMenu:
					AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputerViewMainWindow, CategoryAnalytics.MyComputerViewMainWindow, ActionAnalytics.MenuItemSelected, Analytics.Detail.ContextMenu);
					break;
				case SelectedType.DoubleClick:
					AnalyticsTracker.Current.SendEvent(ScreensAnalytics.MyComputerViewMainWindow, CategoryAnalytics.MyComputerViewMainWindow, ActionAnalytics.MenuItemSelected, Analytics.Detail.DoubleClick);
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(selectedType), selectedType, null);
			}
		}

		// отслеживание время сканирования
		private DateTime timeStartScanForAnalytics = DateTime.Now;
	}
}
