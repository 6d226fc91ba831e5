/*
 * Formats a leftover's size for display from a byte count in values[0] and a trash type in
 * values[1]. Only File, Directory and Process entries get text; other types and any failure give
 * an empty string. The converter parameter selects full unit names ("full"), a limit message
 * ("morelimit") or a wrapping sentence ("cleanable").
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Common;
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace CleanMyPC.Converters
{
	public class SizeToStringLeftoversConverter : IMultiValueConverter
	{
		public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// Enum.Parse on ToString accepts either a boxed TrashType or its name as a string.
				TrashType trashType = (TrashType)Enum.Parse(typeof(TrashType), value[1].ToString());
				switch (trashType)
				{
				case TrashType.File:
				case TrashType.Directory:
				case TrashType.Process:
					try
					{
						long size = System.Convert.ToInt64(value[0]);
						// Caches the app locale in CurrentLocale and refreshes it whenever the
						// app's locale object differs from the cached one.
						if (this.CurrentLocale == null || (App.CurrentApp != null && this.CurrentLocale != App.CurrentApp.Locale))
						{
							this.CurrentLocale = App.CurrentApp.Locale;
						}
						string text = string.Empty;
						// The thresholds are decimal but the divisors are binary: 1,500,000,000
						// bytes passes 1e9 and shows 1500000000/1073741824 ≈ 1.397, which 0.##
						// formats as "1.4" with the Gb unit.
						if (size >= 1000000000L)
						{
							text = string.Format("{0:0.##} {1}", (double)size / 1073741824.0, ((parameter != null && parameter.ToString() == "full") ? this.CurrentLocale.GbFull : this.CurrentLocale.Gb));
						}
						else if (size >= 1000000L)
						{
							text = string.Format("{0:0.##} {1}", (double)size / 1048576.0, ((parameter != null && parameter.ToString() == "full") ? this.CurrentLocale.MbFull : this.CurrentLocale.Mb));
						}
						else if (size >= 1000L)
						{
							text = string.Format("{0:0.##} {1}", (double)size / 1024.0, ((parameter != null && parameter.ToString() == "full") ? this.CurrentLocale.KbFull : this.CurrentLocale.Kb));
						}
						else if (size > 0L)
						{
							text = string.Format("{0} {1}", size, ((parameter != null && parameter.ToString() == "full") ? this.CurrentLocale.BFull : this.CurrentLocale.B));
						}
						else
						{
							// A size of zero or below shows 0 with the megabyte unit.
							text = string.Format("{0} {1}", 0, ((parameter != null && parameter.ToString() == "full") ? this.CurrentLocale.MbFull : this.CurrentLocale.Mb));
						}
						// morelimit replaces the text with MoreLimit for sizes up to and including
						// 1,000,000,000 bytes.
						if (size <= 1000000000L && parameter != null && parameter.ToString() == "morelimit")
						{
							text = this.CurrentLocale.MoreLimit;
						}
						if (parameter != null && parameter.ToString() == "cleanable")
						{
							return string.Format(App.CurrentApp.Locale.YouCanStillClean, text);
						}
						return text;
					}
					catch (Exception)
					{
						return string.Empty;
					}
				case TrashType.Value:
				case TrashType.Registry:
				case TrashType.Wmi:
					break;
				case TrashType.Service:
					return string.Empty;
				default:
					return string.Empty;
				}
				return string.Empty;
			}
			catch
			{
			}
			return string.Empty;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		public Locale CurrentLocale;
	}
}
