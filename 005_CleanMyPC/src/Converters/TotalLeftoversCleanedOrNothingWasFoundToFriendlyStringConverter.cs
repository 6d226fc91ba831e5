/*
 * Builds the summary after leftovers are cleaned, from the total found in values[0] and the count
 * cleaned in values[1]. It returns a fixed message when nothing was found. Otherwise it returns
 * the count followed by a removal phrase whose plural form depends on the interface language.
 * Failed casts give an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
	internal sealed class TotalLeftoversCleanedOrNothingWasFoundToFriendlyStringConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			object result;
			try
			{
				int totalFound = (int)values[0];
				int totalLeftoversCleaned = (int)values[1];
				if (totalFound <= 0)
				{
					result = App.CurrentApp.Locale.FoundZeroKb;
				}
				else
				{
					string text = string.Empty;
					string interfaceLanguage = UserSettings.Current.InterfaceLanguage;
					// A null language leaves the phrase empty, so the result is the count followed
					// by a space.
					if (interfaceLanguage != null)
					{
						switch (interfaceLanguage)
						{
						case "uk-UA":
							text = this.ProcessUkrainianCulture(totalLeftoversCleaned);
							break;
						case "ru-RU":
							text = this.ProcessRussianCulture(totalLeftoversCleaned);
							break;
						default:
							// Other languages use two forms: WasRemoved for counts of 1 or less,
							// WereRemoved above that.
							if (totalLeftoversCleaned <= 1)
							{
								text = App.CurrentApp.Locale.WasRemoved;
							}
							else
							{
								text = App.CurrentApp.Locale.WereRemoved;
							}
							break;
						}
					}
					result = string.Format("{0} {1}", totalLeftoversCleaned, text);
				}
			}
			catch
			{
				result = string.Empty;
			}
			return result;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Uses ItemsRemoved entries 0, 1 and 2. Counts 10 to 20 use entry 2; otherwise the last
		/// digit decides, with 1 giving entry 0, 2 to 4 giving entry 1, and 0 or 5 to 9 giving
		/// entry 2. So 21 gives 0, 12 gives 2, 23 gives 1, and 111 gives 0.
		/// </summary>
		private string ProcessUkrainianCulture(int totalLeftoversCleaned)
		{
			if (totalLeftoversCleaned >= 10 && totalLeftoversCleaned <= 20)
			{
				return App.CurrentApp.Locale.ItemsRemoved[2];
			}
			int lastDigit = totalLeftoversCleaned % 10;
			switch (lastDigit)
			{
			case 0:
				return App.CurrentApp.Locale.ItemsRemoved[2];
			case 1:
				return App.CurrentApp.Locale.ItemsRemoved[0];
			case 2:
			case 3:
			case 4:
				return App.CurrentApp.Locale.ItemsRemoved[1];
			default:
				if (lastDigit >= 5 && lastDigit <= 9)
				{
					return App.CurrentApp.Locale.ItemsRemoved[2];
				}
				// Reached only for negative counts, where % keeps the sign: -3 % 10 is -3, so the
				// phrase is empty.
				return string.Empty;
			}
		}

		/// <summary>
		/// Same rule and indices as the Ukrainian helper, read from the same ItemsRemoved list.
		/// </summary>
		private string ProcessRussianCulture(int totalLeftoversCleaned)
		{
			if (totalLeftoversCleaned >= 10 && totalLeftoversCleaned <= 20)
			{
				return App.CurrentApp.Locale.ItemsRemoved[2];
			}
			int lastDigit = totalLeftoversCleaned % 10;
			switch (lastDigit)
			{
			case 0:
				return App.CurrentApp.Locale.ItemsRemoved[2];
			case 1:
				return App.CurrentApp.Locale.ItemsRemoved[0];
			case 2:
			case 3:
			case 4:
				return App.CurrentApp.Locale.ItemsRemoved[1];
			default:
				if (lastDigit >= 5 && lastDigit <= 9)
				{
					return App.CurrentApp.Locale.ItemsRemoved[2];
				}
				return string.Empty;
			}
		}
	}
}
