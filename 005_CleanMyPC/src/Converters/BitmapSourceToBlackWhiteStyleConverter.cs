/*
 * Shows a bound image either unchanged or in gray. The first value is the image and the second a
 * flag; when the flag is false, a grayscale copy replaces the image. The result is frozen when
 * possible, which makes it read-only and usable across threads. A missing image gives null, as
 * does any exception, such as a second value that isn't a bool.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace CleanMyPC.Converters
{
    internal sealed class BitmapSourceToBlackWhiteStyleConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var source = values[0] as BitmapSource;
                var isWhite = (bool)values[1];
                if (null == source)
                {
                    return null;
                }

                if (!isWhite)
                {
                    source = ToGrayScale(source);
                }
                if (source.CanFreeze)
                {
                    source.Freeze();
                }
                return source;
            }
            catch
            {
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        ///     Takes a BitmapSource and returns a BitmapSource with the Average Grayscale Algorithm applied to it
        /// </summary>
        /// <param name="src">Bitmap to apply the Grayscale algorithm to</param>
        /// <returns>A Bitmap with the Grayscale alogrithm applied to it</returns>
        public static BitmapSource ToGrayScale(BitmapSource src)
        {
            var width = src.PixelWidth;
            var height = src.PixelHeight;
            // The pixel layout is four bytes per pixel in blue, green, red, alpha order, which the
            // offsets 0, 1 and 2 below rely on.
            var stride = width * 4;

            // The gray pixels are written into this WriteableBitmap built from src, and it is what
            // gets returned.
            var wb_temp = new WriteableBitmap(src);
            var pixels = new byte[width * height * 4];

            wb_temp.CopyPixels(pixels, stride, 0);

            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    var R = pixels[(y * stride) + (x * 4) + 2];
                    var G = pixels[(y * stride) + (x * 4) + 1];
                    var B = pixels[(y * stride) + (x * 4)];

                    // Byte operands add as int, so the sum, at most 765, can't overflow; integer
                    // division then truncates. Example: R 200, G 100, B 1 gives 301 / 3 = 100.
                    // Alpha at offset 3 is left as it was.
                    var rgb = (byte)((R + G + B) / 3);

                    pixels[(y * stride) + (x * 4) + 0] = rgb;
                    pixels[(y * stride) + (x * 4) + 1] = rgb;
                    pixels[(y * stride) + (x * 4) + 2] = rgb;
                }
            }

            wb_temp.WritePixels(new System.Windows.Int32Rect(0, 0, width, height), pixels, stride, 0);

            return wb_temp;
        }
    }
}
