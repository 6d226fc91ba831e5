/*
 * Produces a uniform scale transform from the shared window scale factor, ignoring the bound
 * value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace CleanMyPC.Converters.ProgrammUninstall
{
    public class ScaleValueToScaleTransformConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The factor is read from a static field on every call, so a new transform appears
                // only when the binding re-evaluates.
                var scale = Common.WindowSizeBehavior._scaleXY;
                var scaleTransform= new ScaleTransform(scale, scale);
                return scaleTransform;
            }
            catch
            {
            }

            // Identity scale, used if building the transform throws.
            return new ScaleTransform(1,1);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
