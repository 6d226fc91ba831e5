/*
 * Shows an element only for Problem, Suggestion and IdeaOfFeature feedback and hides it for every
 * other type. Passing the parameter "UnInvert" swaps the two results, so one converter can drive a
 * pair of mutually exclusive elements.
 */
using DevMateKit.DMFeedback.API;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    internal sealed class FeedbackTypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed directly, so it must be a FeedbackTypes; nothing here catches a
            // failed cast.
            FeedbackTypes feedbackType = (FeedbackTypes)value;
            if (feedbackType == FeedbackTypes.Problem || feedbackType == FeedbackTypes.Suggestion || feedbackType == FeedbackTypes.IdeaOfFeature)
            {
                if (parameter != null)
                {
                    var param = parameter.ToString();
                    // Only the exact text "UnInvert" inverts the result; any other parameter keeps
                    // the default mapping.
                    if (param == "UnInvert")
                    {
                        return Visibility.Collapsed;
                    }
                }
                return Visibility.Visible;
            }
            else
            {
                if (parameter != null)
                {
                    var param = parameter.ToString();
                    if (param == "UnInvert")
                    {
                        return Visibility.Visible;
                    }
                }
                return Visibility.Collapsed;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
