/*
 * Turns a System.Drawing.Icon into a WPF BitmapSource built from the icon's native handle, so
 * icons can be shown in WPF image bindings. The binding Convert passes the value and parameter to
 * a typed overload. A converter parameter sets a square output size, and without one the icon's
 * own size is kept. A value that is not an Icon gives null. ConvertBack is unsupported.
 */
namespace Common.Converters
{
    using System;
    using System.Globalization;
    using System.Drawing;
    using System.Windows.Data;
    using System.Windows.Interop;
    using System.Windows.Media.Imaging;
    using System.Windows;

    public class IconToBitmapSourceConverter : IValueConverter
    {
        private static IconToBitmapSourceConverter instance;

        public IconToBitmapSourceConverter()
        {
        }

        #region Public Properties

        public static IconToBitmapSourceConverter Instance {
            get {
                if (IconToBitmapSourceConverter.instance == null) {
                    IconToBitmapSourceConverter.instance = new IconToBitmapSourceConverter();
                }

                return IconToBitmapSourceConverter.instance;
            }
            set {
                IconToBitmapSourceConverter.instance = value;
            }
        }

        #endregion
        
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as cast turns any non-Icon value, null included, into null, which makes the
            // typed overload return null.
            return this.Convert(value as System.Drawing.Icon, parameter);
        }
        #endregion
        
        #region Public Methods

        public BitmapSource Convert(System.Drawing.Icon icon, object parameter)
        {
            if (icon != null)
            {
                if (parameter != null)
                {
                    // The parameter may be a number or a numeric string: "32" gives a 32×32
                    // bitmap. A non-numeric parameter makes Convert.ToInt32 throw, and the
                    // exception is not caught here.
                    int dimension = System.Convert.ToInt32(parameter);
                    return System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                                    icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(dimension, dimension));    
                    
                }
                else
                {
                    // With no parameter, empty size options keep the icon's own dimensions.
                    return System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                                    icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                }
            }
            return null;
        }
        #endregion
        
        #region IValueConverter Members
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        
        #endregion
        
    }
}
