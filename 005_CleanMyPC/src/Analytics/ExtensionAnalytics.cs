/*
 * Reports analytics when the Extensions menu item is selected. It sends the extension screen, then
 * one MenuItemSelected event whose detail matches the selection type.
 */
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using System;


namespace CleanMyPC.Analytics
{
	public class ExtensionAnalytics
	{
		// Extensions
		public ExtensionAnalytics()
		{
		}

		public void SelectedMenuItem(SelectedType selectedType)
		{
			AnalyticsTracker.Current.SendScreen(ScreensAnalytics.ExtensionView);

			// An unhandled selection type throws after the screen event has already gone out.
			switch (selectedType)
			{
				case SelectedType.LeftClick:
					AnalyticsTracker.Current.SendEvent(ScreensAnalytics.ExtensionView, CategoryAnalytics.Extension, ActionAnalytics.MenuItemSelected, Analytics.Detail.LeftClick);
					break;
				case SelectedType.ContextMenu:
					AnalyticsTracker.Current.SendEvent(ScreensAnalytics.ExtensionView, CategoryAnalytics.Extension, ActionAnalytics.MenuItemSelected, Analytics.Detail.ContextMenu);
					break;
				case SelectedType.DoubleClick:
					AnalyticsTracker.Current.SendEvent(ScreensAnalytics.ExtensionView, CategoryAnalytics.Extension, ActionAnalytics.MenuItemSelected, Analytics.Detail.DoubleClick);
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(selectedType), selectedType, null);
			}
		}
	}
}
