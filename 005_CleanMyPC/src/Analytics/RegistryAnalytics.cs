/*
 * Reports analytics when the Registry menu item is selected. It sends the registry screen, then
 * one MenuItemSelected event with a detail for left click, context menu or double click.
 */
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using System;


namespace CleanMyPC.Analytics
{
	public class RegistryAnalytics
	{
		// Registry
		public RegistryAnalytics()
		{
		}

		public void SelectedMenuItem(SelectedType selectedType)
		{
			AnalyticsTracker.Current.SendScreen(ScreensAnalytics.RegistryViewMainWindow);

			// Any other selection type throws ArgumentOutOfRangeException after the screen was
			// already reported.
			switch (selectedType)
			{
				case SelectedType.LeftClick:
					AnalyticsTracker.Current.SendEvent(ScreensAnalytics.RegistryViewMainWindow, CategoryAnalytics.RegistryViewMainWindow,
						ActionAnalytics.MenuItemSelected, Analytics.Detail.LeftClick);
					break;
				case SelectedType.ContextMenu:
					AnalyticsTracker.Current.SendEvent(ScreensAnalytics.RegistryViewMainWindow, CategoryAnalytics.RegistryViewMainWindow,
						ActionAnalytics.MenuItemSelected, Analytics.Detail.ContextMenu);
					break;
				case SelectedType.DoubleClick:
					AnalyticsTracker.Current.SendEvent(ScreensAnalytics.RegistryViewMainWindow, CategoryAnalytics.RegistryViewMainWindow,
						ActionAnalytics.MenuItemSelected, Analytics.Detail.DoubleClick);
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(selectedType), selectedType, null);
			}
		}
	}
}
