/*
 * Describes the regular-clean reminder: its type, red header, title, checkbox and button resource
 * keys, image and notification control. Showing is always allowed. Invoking it launches a file
 * scan before running the base action.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ReminderSystem.Controls;
using ReminderSystem.Reminders.ReminderDataObjects;

namespace ReminderSystem.Reminders.ReminderParamaters
{
	public class RegularCleanReminderInfo : ReminderInfo
	{
		private ImageSource image;

		public override string ButtonTextLocalizedResource
		{
			get
			{
				// The button key changes only when the associated object is CleaningData with
				// ShowSize set. Any other object, or null, keeps the default key.
				CleaningData cleaningData = AssociatedObject as CleaningData;
				if (cleaningData != null)
				{
					if (cleaningData.ShowSize)
					{
						return "ReminderScanFiles_GoToScanFilesButton";
					}
				}
				return "RegularCleanReminderButtonText";
			}
		}

		public override ReminderType CurrentType
		{
			get
			{
				return ReminderType.RegularClean;
			}
		}

		public override string DisableCheckBoxTextLocalizedResource
		{
			get
			{
				return "RegularCleanReminderNoUpdatesFound";
			}
		}

		public override Brush HeaderBrush
		{
			get
			{
				return ReminderTypeInfo.RedHeaderBrush;
			}
		}

		public override string HeaderTextLocalizedResource
		{
			get
			{
				return "RegularCleanReminderTitle";
			}
		}

		public override ImageSource Image
		{
			get
			{
				// The image is created on first access and cached in the field for later calls.
				if (this.image == null)
				{
					this.image = new BitmapImage(new Uri("Images/ConsoleCode.png", UriKind.RelativeOrAbsolute));
				}
				return this.image;
			}
		}

		public override bool ShowingAllowed
		{
			get
			{
				return true;
			}
		}

		public override void InvokeAction()
		{
			CleanMyPcLauncher.ActionScanFiles();
			base.InvokeAction();
		}

		protected override Reminder GetNotificationControl()
		{
			return new ReminderScanFiles();
		}
	}
}
