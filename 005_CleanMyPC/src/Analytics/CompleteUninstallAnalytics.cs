/*
 * Reports analytics when the Uninstaller menu item is selected. It sends the screen, then one
 * MenuItemSelected event whose detail records either the try-out button or the way the item was
 * selected.
 */
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using System;


namespace CleanMyPC.Analytics
{
	public class CompleteUninstallAnalytics
	{
		// Uninstaller
		public CompleteUninstallAnalytics()
		{
		}

		public void SelectedMenuItem(SelectedType selectedType, bool isRunShowSuggestAnimation)
		{
			AnalyticsTracker.Current.SendScreen(ScreensAnalytics.Uninstaller);

			// When the suggestion animation flag is set, the try-out detail is sent whatever
			// selectedType is, so the exception below is reachable only when the flag is false.
			if (isRunShowSuggestAnimation)
				AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Uninstaller, CategoryAnalytics.Uninstaller, ActionAnalytics.MenuItemSelected, Analytics.Detail.LeftClickButtonTryOut);
			else
				switch (selectedType)
				{
					case SelectedType.LeftClick:
						AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Uninstaller, CategoryAnalytics.Uninstaller, ActionAnalytics.MenuItemSelected, Analytics.Detail.LeftClick);
						break;
					case SelectedType.ContextMenu:
						AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Uninstaller, CategoryAnalytics.Uninstaller, ActionAnalytics.MenuItemSelected, Analytics.Detail.ContextMenu);
						break;
					case SelectedType.DoubleClick:
						AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Uninstaller, CategoryAnalytics.Uninstaller, ActionAnalytics.MenuItemSelected, Analytics.Detail.DoubleClick);
						break;
					default:
						throw new ArgumentOutOfRangeException(nameof(selectedType), selectedType, null);
				}
		}
	}
}
