/*
 * Picks a font size for a multi-binding: the numeric converter parameter is the base size, and it
 * shrinks by 1.4 only when the first bound value is true and the interface language is ZH-HANS.
 * Any exception inside the try returns size as it stood at that point. A non-string parameter
 * therefore yields 14, and a missing first value yields the parsed parameter.
 */
using System;
using System.Globalization;

using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class FontSizeActivationErrorLabelConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double size = 14;
            try
            {
                // A parameter that is not a number sets size to 0.
                bool Parried = double.TryParse((string)parameter, out size);
                object arg0 = values[0];
                if (arg0 is bool)
                {
                    bool errorLabelHasContent = (bool)arg0;
                    if (errorLabelHasContent)
                    {
                        if (UserSettings.Current != null)
                        {
                            switch (UserSettings.Current.InterfaceLanguage)
                            {
                                case "ZH-HANS":
                                    return size - 1.4;
                            }
                        }
                    }
                }
            }
            catch { }
            return size;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
