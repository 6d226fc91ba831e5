/*
 * Formats an ICU-style message with MessageFormatter in the user's interface language. values[0]
 * is the pattern and the remaining values are name/value pairs, so {pattern, "count", 3} gives the
 * argument count = 3, and an unpaired trailing name is dropped. A duplicate or null name, or any
 * formatting error, is written to the console and returns null.
 */
using CleanMyPC.Common;
using Jeffijoe.MessageFormat;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters.ICUConverters
{
    public class PluralFormatConverter : IMultiValueConverter
    {
        #region Singleton

        /// <summary>
        /// Lazy creates the shared instance once, on first access; the class holds no fields, so
        /// sharing it carries no state between calls.
        /// </summary>
        private static readonly Lazy<PluralFormatConverter> LazyInstance = new Lazy<PluralFormatConverter>(() =>
            new PluralFormatConverter());

        public static PluralFormatConverter Instance
        {
            get
            {
                return LazyInstance.Value;
            }
        }

        #endregion

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var format = values[0] as string;

                // The culture argument is ignored, and pluralization follows this setting instead.
                var locale = UserSettings.Current.InterfaceLanguage; 
                var args = new Dictionary<string, object>();
                for (var i = 1; i < values.Length - 1; i = i + 2)
                {
                    args.Add(values[i] as string, values[i + 1]);
                }

                return MessageFormatter.Format(format, args, locale);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return null;
        }
        #endregion

        #region Implementation of IMultiValueConverter

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
