/*
 * Turns a privacy item type into its localized label. The first bound value supplies the
 * PrivacyInfoType, and the second supplies the Locale object whose strings are read.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Common;
using SearchHelper.PrivacyFinder;

namespace CleanMyPC.Converters
{
    public class PrivacyInfoTypeToStringConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
            var privacyInfoType = (PrivacyInfoType)values[0];
            // Both casts throw on a wrong or missing value, and the catch then returns the raw
            // first value, or null when values is null or empty.
            var locale = (Locale)values[1];
            // Stays empty for any enum value not listed in the switch below.
            var result = "";

            switch (privacyInfoType)
            {
                case PrivacyInfoType.Cache:
                    result = locale.PrivacyCache;
                    break;

                case PrivacyInfoType.History:
                    result = locale.PrivacyHistory;
                    break;

                case PrivacyInfoType.Cookies:
                    result = locale.PrivacyCookies;
                    break;

                case PrivacyInfoType.Authorization:
                    result = locale.PrivacyAuthorization;
                    break;

                case PrivacyInfoType.Html5Storage:
                    result = locale.Html5Storage;
                    break;

                case PrivacyInfoType.Session:
                    result = locale.Session;
                    break;

                case PrivacyInfoType.DownloadsHistory:
                    result = locale.DownloadsHistory;
                    break;
            }

            return result;
        }
            catch
            {
                // values[0] may itself be the value whose cast failed, so the raw object goes back
                // to the binding rather than text.
                if (values != null && values.Length > 0)
                {
                    return values[0];
                }
                else
                    return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
