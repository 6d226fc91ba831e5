/*
 * Resolves a dotted property path against an object through reflection. Each segment is read from
 * the value the previous segment produced, and the walk stops early at a null. As a multi-value
 * converter it takes the source from the first binding value and the path from the second.
 * SafeExtractPropertyValue turns lookup failures into null.
 */
namespace Common.Converters
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Data;

    public class PropertyValueExtractor : IMultiValueConverter
    {
        private static PropertyValueExtractor instance;

        public PropertyValueExtractor()
        {
        }

        #region Public Properties

        public static PropertyValueExtractor Instance {
            get {
                if (PropertyValueExtractor.instance == null) {
                    PropertyValueExtractor.instance = new PropertyValueExtractor();
                }

                return PropertyValueExtractor.instance;
            }
            set {
                PropertyValueExtractor.instance = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>Uses reflection to extract a property value from an object.</summary>
        public static object ExtractPropertyValue(object source, string propertyPath)
        {
            // A null, empty or whitespace-only path returns the source unchanged. Otherwise the
            // trimmed path is stored back and used.
            if (string.IsNullOrEmpty(propertyPath) || (propertyPath = propertyPath.Trim()) == string.Empty)
            {
                return source;
            }
            else
            {
                // "Owner.Name" reads Owner from the source and then Name from that result. Only
                // the whole path is trimmed, so "A. B" looks for a property named " B".
                string[] properties = propertyPath.Split('.');
                object value = source;

                foreach (string prop in properties)
                {
                    // A null at any step ends the walk, and the result is null.
                    if (value == null)
                    {
                        break;
                    }

                    // Complementing Static and DeclaredOnly leaves every other flag set,
                    // IgnoreCase among them, so names match regardless of case. A missing property
                    // gives a null PropertyInfo, and the GetValue call on it throws a
                    // NullReferenceException.
                    value = value.GetType().GetProperty(prop, ~BindingFlags.Static & ~BindingFlags.DeclaredOnly)
                            .GetValue(value, null);
                }

                return value;
            }
        }

        public static object SafeExtractPropertyValue(object source, string propertyPath)
        {
            try
            {
                return ExtractPropertyValue(source, propertyPath);
            }
            catch (Exception)
            {
                // Any failure, such as a missing property along the path, becomes null.
                return null;
            }
        }

        #endregion
        
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0)
            {
                return null;
            }

            var obj = values[0];
            // With a single binding value the path is empty, so the source itself is returned.
            var property = values.Length == 1 ? "" : System.Convert.ToString(values[1]);

            // This calls the throwing variant, so a bad path raises an exception inside the
            // binding instead of giving null.
            return ExtractPropertyValue(obj, property);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion        
    }
}
