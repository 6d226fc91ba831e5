using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters.IgnoreList
{
    /// <summary>
    /// Decides whether a description is worth showing beside a name and returns a bool. Expects the
    /// name at index 0 and the description at index 1.
    /// </summary>
    public class NameAndDescriptionMultiValueConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
        /// </summary>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.A return value of <see cref="T:System.Windows.DependencyProperty"/>.<see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the converter did not produce a value, and that the binding will use the <see cref="T:System.Windows.Data.BindingBase"/>.<see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else will use the default value.A return value of <see cref="T:System.Windows.Data.Binding"/>.<see cref="F:System.Windows.Data.Binding.DoNothing"/> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> or the default value.
        /// </returns>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding"/> produces. The value <see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null, non-string, empty or whitespace description is never shown.
                var description = values[1] as string;
                if (string.IsNullOrWhiteSpace(description))
                {
                    return false;
                }

                var name = values[0] as string;

                // Shown when there is no name, or when the name differs from the description
                // ignoring case. So "Foo" beside "FOO" is hidden.
                return name == null || !name.Equals(description, StringComparison.OrdinalIgnoreCase);
            }
            catch { /* ignore and return true below */ }

            // Reached only when values is null or has fewer than two items. The description is
            // then shown rather than hidden.
            return true;
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        /// <param name="value">The value that the binding target produces.</param><param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
