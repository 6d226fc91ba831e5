/*
 * Computes a height from the binding parameter and adds 20 when the interface language is "de";
 * the bound value itself is ignored.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    public class ActivationInfoScrollViewerHeightConverter : IValueConverter
    {
        /// <summary>
        /// double.TryParse overwrites the initial 14, so a null or non-numeric parameter gives 0,
        /// and a parameter that isn't a string throws on the cast. Example: parameter "30" gives 50
        /// in German and 30 in any other language.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double resultValue = 14;
            var success = double.TryParse((string)parameter, out resultValue);

            if (UserSettings.Current != null)
            {
                if (UserSettings.Current.InterfaceLanguage == "de")
                {
                    return resultValue + 20;
                }
            }

            return resultValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
