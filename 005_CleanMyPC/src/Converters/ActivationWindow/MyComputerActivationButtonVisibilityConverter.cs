/*
 * Shows or hides the purchase buttons of the My Computer screen from a
 * MyComputerActivationButtonType value and a context string in the converter parameter.
 * FirstButton shows only the Small element and SecondButton only the Large one. For interface
 * languages other than English, the Test1 and Test2 contexts are decided first, as Visible and
 * Collapsed, whatever the value. A null value or parameter, an unknown button type, and any
 * exception give Collapsed.
 */
using CleanMyPC.Common;
using Alvario.Infrastructure.Enums.Settings;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters.ActivationWindow
{
    public class MyComputerActivationButtonVisibilityConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    var context = parameter as string;
                    if (context != null)
                    {
                        if (UserSettings.Current != null)
                        {
                            // Case-insensitive match on "en", and the check is skipped when there
                            // are no current settings. Example: language "de" with parameter Test1
                            // gives Visible, while language "en" passes Test1 on to the
                            // button-type switch below.
                            if (!UserSettings.Current.InterfaceLanguage.Equals("en", StringComparison.OrdinalIgnoreCase))
                            {
                                switch (context.ToLower())
                                {
                                    case ApplicationConstants.Context.Test1:
                                        return Visibility.Visible;
                                    case ApplicationConstants.Context.Test2:
                                        return Visibility.Collapsed;
                                }
                            }
                        }

                        // A value that is not a boxed MyComputerActivationButtonType throws here
                        // and ends in Collapsed.
                        var activationButtonType = (MyComputerActivationButtonType) value;
                        switch (activationButtonType)
                        {
                            case MyComputerActivationButtonType.FirstButton:
                                if (context.Equals(ApplicationConstants.Context.Small, StringComparison.OrdinalIgnoreCase))
                                {
                                    return Visibility.Visible;
                                }
                                break;
                            case MyComputerActivationButtonType.SecondButton:
                                if (context.Equals(ApplicationConstants.Context.Large, StringComparison.OrdinalIgnoreCase))
                                {
                                    return Visibility.Visible;
                                }
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                }
            }
            catch
            {
                //ignore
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
