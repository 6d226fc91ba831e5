/*
 * Reports analytics when the Autorun menu item is selected. It sends the Autorun screen, then one
 * event whose detail depends on how the item was selected.
 */
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using System;


namespace CleanMyPC.Analytics
{
	public class AutorunAnalytics
	{
		public AutorunAnalytics()
		{
		}

		public void SelectedMenuItem(SelectedType selectedType)
		{
			AnalyticsTracker.Current.SendScreen(ScreensAnalytics.Autorun);

			switch (selectedType)
			{
				case SelectedType.LeftClick:
					AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Autorun, CategoryAnalytics.Autorun, ActionAnalytics.MenuItemSelected, Analytics.Detail.LeftClick);
					break;
				case SelectedType.ContextMenu:
					AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Autorun, CategoryAnalytics.Autorun, ActionAnalytics.MenuItemSelected, Analytics.Detail.ContextMenu);
					break;
				case SelectedType.DoubleClick:
					AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Autorun, CategoryAnalytics.Autorun, ActionAnalytics.MenuItemSelected, Analytics.Detail.DoubleClick);
					break;
				default:
					// Selection types other than the three handled throw after the screen has
					// already been sent.
					throw new ArgumentOutOfRangeException(nameof(selectedType), selectedType, null);
			}
		}
	}
}
