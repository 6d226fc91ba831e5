using System;
using System.Threading;
using CleanMyPC.Common;
using CleanMyPC.Promo.Models.AvailabilityRules;
using CleanMyPCService.Helpers;
using CleanMyPCService.ReminderWatchers.Utilities;
using static Alvario.Common.ApplicationConstants;
using Alvario.Infrastructure.Enums.Christmas;
using Alvario.Modules.Logging.Loggers;

namespace CleanMyPCService.ReminderWatchers
{
	/// <summary>
	/// Shows up to two campaign pop-ups to trial users while the sale is running. Checks every 60
	/// minutes, or every minute inside the campaign window.
	/// </summary>
	public class ChristmasSaleWatcher : IWatcher
	{
		private readonly Timer updateTimer;

		private readonly object stoppingLockObj = new object();
		private bool stopped = true;

		public ChristmasSaleWatcher()
		{
			updateTimer = new Timer(this.TimerCallback, null, Timeout.Infinite, Timeout.Infinite);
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
		/// Outer gate: reminders allowed, campaign dates, and trial user.
		/// </summary>
		bool GetIsChristmasNotificationShouldBeShown()
		{
			AvailabilityRuleSet christmasNotificationAvailability = new AvailabilityRuleSet
			{
				new DateRangeAvailabilityRule(DateConstants.Christmas2018CampaignBegin, DateConstants.Christmas2018CampaignEnd),
				new TrialUsersOnlyRule()
			};

			if (WatcherUtilities.GetIsCanRaiseReminder())
				return christmasNotificationAvailability.IsAvailable;

			return false;
		}

		/// <summary>
		/// The first pop-up needs its own date window, the promo not closed by the user, and the
		/// first-shown flag still unset.
		/// </summary>
		bool GetIsFirstChristmasNotificationShouldBeShown()
		{
			AvailabilityRuleSet firstChristmasNotificationAvailability = new AvailabilityRuleSet
			{
				new DateRangeAvailabilityRule(
					DateConstants.FirstChristmas2018NotificationBegin,
					DateConstants.FirstChristmas2018NotificationEnd),
				new TrialUsersOnlyRule(),
				new ClosedStatusAvailabilityRule(PromoConstants.Christmas2018, UserSettings.Current)
			};

			if (WatcherUtilities.GetIsCanRaiseReminder())
			{
				if (!UserSettings.Current.IsFirstChristmasNotification2018)
					return firstChristmasNotificationAvailability.IsAvailable;
			}

			return false;
		}

		/// <summary>
		/// The second pop-up may show on either of two separate day windows, but only once overall,
		/// because of the saved flag.
		/// </summary>
		bool GetIsSecondChristmasNotificationShouldBeShown()
		{
			AvailabilityRuleSet secondChristmasNotificationAvailabilityFirstDay = new AvailabilityRuleSet
			{
				new DateRangeAvailabilityRule(
					DateConstants.SecondChristmas2018NotificationFirstDayBegin,
					DateConstants.SecondChristmas2018NotificationFirstDayEnd),
				new TrialUsersOnlyRule(),
				new ClosedStatusAvailabilityRule(PromoConstants.Christmas2018, UserSettings.Current)
			};

			AvailabilityRuleSet secondChristmasNotificationAvailabilitySecondDay = new AvailabilityRuleSet
			{
				new DateRangeAvailabilityRule(
					DateConstants.SecondChristmas2018NotificationSecondDayBegin,
					DateConstants.SecondChristmas2018NotificationSecondDayEnd),
				new TrialUsersOnlyRule(),
				new ClosedStatusAvailabilityRule(PromoConstants.Christmas2018, UserSettings.Current)
			};

			if (WatcherUtilities.GetIsCanRaiseReminder())
			{
				if (!UserSettings.Current.IsSecondChristmasNotification2018)
				{
					if (secondChristmasNotificationAvailabilityFirstDay.IsAvailable ||
						secondChristmasNotificationAvailabilitySecondDay.IsAvailable)
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// time is in minutes. Nothing is armed after Stop.
		/// </summary>
		void RestartTimer(int time)
		{
			lock (stoppingLockObj)
			{
				if (!stopped)
					updateTimer.Change(TimeSpan.FromMinutes(time), TimeSpan.FromMilliseconds(Timeout.Infinite));
			}
		}

		/// <summary>
		/// Saved immediately so a restart or another tick does not show the same pop-up again.
		/// </summary>
		void SaveFirstChristmasNotification2018()
		{
			UserSettings.Current.IsFirstChristmasNotification2018 = true;
			UserSettings.Current.Save(true);
		}

		void SaveSecondChristmasNotification2018()
		{
			UserSettings.Current.IsSecondChristmasNotification2018 = true;
			UserSettings.Current.Save(true);
		}

		/// <summary>
		/// Session -1 is passed instead of a specific session id.
		/// </summary>
		void ShowChristmasNotification(ChristmasNotificationsType christmasNotificationsType)
		{
			CmpProcessCreation.StartReminderSystem(
				$"PopupType={GeneratedClassConstants.ChristmasPopup}|Specified App={christmasNotificationsType}", -1);
		}

		void TimerCallback(object state)
		{
			lock (stoppingLockObj)
			{
				if (stopped)
					return;
			}

			int timeToRefreshTimer = 60;

			try
			{
				// Reloaded each tick so flags saved elsewhere are seen before deciding.
				UserSettings.Current.Invalidate(false);
				if (GetIsChristmasNotificationShouldBeShown())
				{
					// Poll faster during the campaign so a notification window opening is caught
					// within a minute.
					timeToRefreshTimer = 1;
					// The first pop-up takes precedence. At most one pop-up is shown per tick.
					if (GetIsFirstChristmasNotificationShouldBeShown())
					{
						ShowChristmasNotification(ChristmasNotificationsType.FirstNew);
						// The flag is saved only after the show call returns. If it throws, the
						// pop-up is tried again on the next tick.
						SaveFirstChristmasNotification2018();
					}
					else if (GetIsSecondChristmasNotificationShouldBeShown())
					{
						ShowChristmasNotification(ChristmasNotificationsType.SecondNew);
						SaveSecondChristmasNotification2018();
					}
				}
			}
			catch (Exception e)
			{
				LoggerBase<LoggersWs>.Current.LogError("Failed to complete timer callback", e);
			}
			finally
			{
				RestartTimer(timeToRefreshTimer);
			}
		}
	}
}
