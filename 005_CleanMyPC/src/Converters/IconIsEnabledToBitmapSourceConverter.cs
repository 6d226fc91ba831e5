/*
 * Renders a System.Drawing.Icon as a WPF BitmapSource for image bindings and greys it out when the
 * bound item is disabled. Convert builds the bitmap from the icon handle, at a square size if the
 * parameter gives one, and passes it through ToGrayScale when the second value is false. It then
 * freezes the result. Any failure, including a missing icon or a wrongly typed value, gives null,
 * so the image stays empty.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Icon = System.Drawing.Icon;

namespace CleanMyPC.Converters
{
    public class IconIsEnabledToBitmapSourceConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                Icon icon = values[0] as Icon;
                // values[1] is unboxed as bool, so a null or non-bool second value throws and the
                // catch turns it into null.
                bool isEnabled = (bool)values[1];
                if (icon != null)
                {
                    // convert Icon to ImageSource
                    var assoc = icon.Clone();
                    BitmapSource iconImageSource;
                    if (parameter != null)
                    {
                        // The parameter must be a boxed int, and a string parameter fails the cast
                        // so the whole conversion returns null; an int parameter of 32 gives a 32
                        // by 32 bitmap.
                        int iconSize = (int)parameter;
                        iconImageSource = Imaging.CreateBitmapSourceFromHIcon(
                        icon.Handle,
                        System.Windows.Int32Rect.Empty,
                        BitmapSizeOptions.FromWidthAndHeight(iconSize, iconSize));
                    }
                    else
                    {
                        iconImageSource = Imaging.CreateBitmapSourceFromHIcon(
                         icon.Handle,
                         System.Windows.Int32Rect.Empty,
                         BitmapSizeOptions.FromEmptyOptions());
                    }
                    if (!isEnabled)
                    {
                        iconImageSource = ToGrayScale(iconImageSource);
                    }

                    // Freezing makes the bitmap read-only, which lets WPF use it across threads
                    // without change tracking.
                    if (iconImageSource.CanFreeze)
                    {
                        iconImageSource.Freeze();
                    }
                    return iconImageSource;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds a grey image by averaging the first three bytes of every 4-byte pixel and keeping
        /// the fourth byte. It writes the result into a WriteableBitmap created from the source and
        /// returns that bitmap.
        /// </summary>
        public static BitmapSource ToGrayScale(BitmapSource src)
        {
            int width = src.PixelWidth;
            int height = src.PixelHeight;

            // The stride and buffer size assume 4 bytes per pixel, so the source must use a 32-bit
            // pixel format for CopyPixels to fill the buffer as expected.
            int stride = width * 4;
            var wrt = new WriteableBitmap(src);

            byte[] bits = new byte[width * height * 4];
            wrt.CopyPixels(bits, stride, 0);

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // position in bits array
                    int pos = y * stride + x * 4;

                    // set r, g, b to same value: (pixel.r + pixel.g + pixel.b) / 3
                    byte grayscale = (byte)((bits[pos] + bits[pos + 1] + bits[pos + 2]) / 3);
                    // Only bytes 0 to 2 are overwritten, so byte 3 of each pixel keeps its value.
                    // The average above is summed as an int: bytes 30, 60 and 90 give 60, and the
                    // largest sum, 765, still divides to 255.
                    for (int i = 0; i < 3; i++)
                    {
                        bits[pos + i] = grayscale;
                    }
                }
            }

            // Writes the whole modified buffer back over the full bitmap area in one call.
            wrt.WritePixels(new System.Windows.Int32Rect(0, 0, width, height), bits, stride, 0);
            return wrt;
        }
        #endregion
    }
}
