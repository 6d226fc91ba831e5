/*
 * Returns only the size unit label for a byte count, not the number, and returns it in title case.
 * The label is chosen by decimal thresholds. The parameter "Gb" switches to the locale's full unit
 * names, and any other parameter uses the short ones. Texts come from the application's locale,
 * which is cached in a field.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class OnlyTypeSizeToStringToTitleCaseConverter : IValueConverter
    {
        /// <summary>
        /// Cached locale. Convert replaces it whenever the application's locale differs, so a
        /// language switch is picked up on the next conversion.
        /// </summary>
        public Common.Locale CurrentLocale;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {

                var curValueType = System.Convert.ToInt64(value);

                // If both the cache and the application are null, the property access throws and
                // the catch returns an empty string.
                if (CurrentLocale == null || (App.CurrentApp != null && CurrentLocale != App.CurrentApp.Locale))
                    CurrentLocale = App.CurrentApp.Locale;

                var sizeContent = "";
                if (curValueType >= Math.Pow(1000, 3))
                {
                    var text = parameter != null && parameter.ToString() == "Gb" ? CurrentLocale.GbFull : CurrentLocale.Gb;
                    sizeContent = string.Format(text);
                }
                else if (curValueType >= Math.Pow(1000, 2))
                {
                    var text = parameter != null && parameter.ToString() == "Gb" ? CurrentLocale.MbFull : CurrentLocale.Mb;
                    sizeContent = string.Format(text);
                }
                else if (curValueType >= Math.Pow(1000, 1))
                {
                    var text =  parameter != null && parameter.ToString() == "Gb" ? CurrentLocale.KbFull : CurrentLocale.Kb ;
                    sizeContent = string.Format(text);
                }
                else if (curValueType > 0)
                {
                    var text =  parameter != null && parameter.ToString() == "Gb" ? CurrentLocale.BFull : CurrentLocale.B ;
                    sizeContent = string.Format(text);
                }
                else
                {
                    // Zero and negative counts fall through to here and get the megabyte label.
                    var text =  parameter != null && parameter.ToString() == "Gb" ? CurrentLocale.MbFull : CurrentLocale.Mb ;
                    sizeContent = string.Format(text);
                }

                // Lowercasing first makes the title-casing uniform, e.g. "MB" becomes "Mb". It
                // uses the thread culture rather than the culture argument.
                sizeContent = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(sizeContent.ToLower());

                return sizeContent;
            }
            catch (Exception err)
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
