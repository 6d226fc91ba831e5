/*
 * Holds cleaning-reminder state: a show-size flag, elapsed time and a byte count.
 */
using System;

namespace ReminderSystem.Reminders.ReminderDataObjects
{
	public class CleaningData
	{
		public bool ShowSize
		{
			get;
			set;
		}

		public TimeSpan TimeWithoutClean
		{
			get;
			set;
		}

		public long CleanedSize
		{
			get;
			set;
		}
	}
}
