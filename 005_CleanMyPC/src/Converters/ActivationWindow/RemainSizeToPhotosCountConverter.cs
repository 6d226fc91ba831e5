/*
 * Turns a remaining size into a whole number of photos by dividing by OnePhotoSize and rounding
 * with Convert.ToInt32, which rounds halves to even. For example, 2361600 gives 1.5 and then 2,
 * and 3936000 gives 2.5 and then 2. Null, a value that is not a boxed double, or a result outside
 * Int32 range gives an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters.ActivationWindow
{
    public class RemainSizeToPhotosCountConverter : IValueConverter
    {
        private const double OnePhotoSize = 1574400;

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            try
            {
                return System.Convert.ToInt32((double) value/OnePhotoSize);
            }
            catch
            {
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
