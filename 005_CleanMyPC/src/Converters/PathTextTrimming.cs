/*
 * Shortens long paths for display to about 71 characters by keeping the start, inserting "..\" and
 * keeping the end, which holds the file name. Paths of 71 characters or fewer, and any input whose
 * processing throws, come back unchanged. Non-string values give null.
 */
using System;
using System.IO;
using System.Windows.Data;


namespace CleanMyPC.Converters
{
    public class PathTextTrimming : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var input = value as string;
            if (input == null)
            {
                return null;
            }
            // Max Display Length 
            int keepTotal = 71;

            int keepSizeSmallChopped = 70;

            if (input.Length > keepTotal)
            {
                try
                {
                    // For example, a 100-character path ending in "report.txt" gives 11 here, so
                    // keepTotal becomes 60, then 30 after halving, and keepSizeSmallChopped
                    // becomes 40. The result is the first 30 characters, then "..\", then the last
                    // 40.
                    int sizeFileName = Path.GetFileName(input).Length + 1;
                    keepTotal -= sizeFileName;

                    if (keepTotal < 0)
                    {
                        keepTotal = 0;
                    }

                    // Half to be kept truncated on the left
                    keepTotal /= 2;
                    keepSizeSmallChopped -= keepTotal;
                    input = input.Substring(0, keepTotal) + @"..\" + input.Substring(input.Length - (keepSizeSmallChopped));
                }
                catch (Exception exc)
                {
                }
            }
            return input;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
