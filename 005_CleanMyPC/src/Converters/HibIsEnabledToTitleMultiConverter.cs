/*
 * Builds hibernation text from two bound values: a bool saying whether hibernation is enabled, and
 * a long size rendered through SizeToStringConverter. With parameter "SECTION" it returns the size
 * text alone, or the localized Disabled word. Any other parameter gives the localized
 * HibernationFileSize format filled with the size, or HibernationDisabled.
 */
namespace CleanMyPC.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class HibIsEnabledToTitleMultiConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // These are direct casts, so a missing or differently typed value, such as an int
            // instead of a long, throws to the binding because nothing catches it.
            bool hibEnabled = (bool)values[0];
            long hibSize = (long)values[1];
            string argument = parameter != null ? parameter.ToString() : string.Empty;

            var sizeConverter = new SizeToStringConverter();

            if (argument == "SECTION")
            {
                if (hibEnabled)
                {
                    return sizeConverter.Convert(hibSize, null, null, null).ToString();
                }
                return App.CurrentApp.Locale.Disabled;
            }
            else
            {   
                if (hibEnabled)
                {
                    return string.Format(App.CurrentApp.Locale.HibernationFileSize, sizeConverter.Convert(hibSize, null, null, null));
                }
                else
                {
                    return App.CurrentApp.Locale.HibernationDisabled;
                }
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
