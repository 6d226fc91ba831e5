/*
 * Shows one of several activation panels at a time. Each element passes the name of a
 * UniversalActivationContent value as the parameter and becomes Visible only when the bound
 * content equals that value; otherwise it is Collapsed. For example, content Activated with
 * parameter "Activated" is Visible, while the same content with "NotActivated" is Collapsed.
 */
using Alvario.Infrastructure.Interfaces;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class UniversalActivationContentToVisibilityConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null or non-enum value throws on unboxing, and the catch turns it into
                // Collapsed.
                var content = (UniversalActivationContent)value;
                // A non-string parameter becomes null and never matches any name.
                var param = parameter as string;

                switch (content)
                {
                    case UniversalActivationContent.NotActivated:
                        if (param == nameof(UniversalActivationContent.NotActivated))
                        {
                            return Visibility.Visible;
                        }
                        break;
                    case UniversalActivationContent.Activated:
                        if (param == nameof(UniversalActivationContent.Activated))
                        {
                            return Visibility.Visible;
                        }
                        break;
                    case UniversalActivationContent.RestoreSalePrice:
                        if (param == nameof(UniversalActivationContent.RestoreSalePrice))
                        {
                            return Visibility.Visible;
                        }
                        break;
                    case UniversalActivationContent.Other:
                        if (param == nameof(UniversalActivationContent.Other))
                        {
                            return Visibility.Visible;
                        }
                        break;
                    default:
                        // A value outside the four named members throws, and the empty catch below
                        // turns it into Collapsed.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception)
            {
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
