/*
 * Turns a bound flag saying whether the onboarding page is the last one into the translated
 * caption for its forward button.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Alvario.Modules.Language.Managers;

namespace CleanMyPC.Converters.Onboarding
{
    public class PagePositionIsLastOneToButtonNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null value counts as not last. A value that is not a bool makes the cast
                // throw, and the catch returns an empty caption.
                bool isLastOne = value != null ? (bool)value : false;
                return TranslationManager.Instance.Translate(isLastOne ? TranslationKeys.LetsGetBackToCleaningUp33 : TranslationKeys.ButtonNext);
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
    }
}
