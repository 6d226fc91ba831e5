/*
 * Converters for uninstaller list entries, each fed by a multi-binding. The label converters read
 * an UninstallTypes value and, for registry entries, an UninstallLabels value, and map them to a
 * marker image or a localized tooltip; the window variant shows the marker only for Store entries.
 * The icon converter turns an entry's icon into a bitmap with a generic fallback image. The width
 * converter subtracts an optional side element from an available width. Every converter here
 * catches failures and returns null, except the width converter, which falls back to 200.
 */
using Alvario.Infrastructure.Uninstall;
using Common.Converters;
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Icon = System.Drawing.Icon;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// Picks a small marker image: registry entries with one of the three NonExisting labels get
    /// win.ico, Store entries get Windows10.ico, and all other cases give null.
    /// </summary>
    public class UninstallLabelToBitmapSourceConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                UninstallTypes type = (UninstallTypes)values[0];

                BitmapSource sourceFlag = null;
                switch (type)
                {
                    case UninstallTypes.Registry:
                        {
                            // values[1] is read only for registry entries, and the switch needs an
                            // exact match with one of the three labels, unlike the HasFlag test in
                            // the window variant.
                            UninstallLabels labels = (UninstallLabels)values[1];
                            switch (labels)
                            {
                                case UninstallLabels.NonExistingHkcu:
                                case UninstallLabels.NonExistingHklm:
                                case UninstallLabels.NonExistingWow64:
                                    sourceFlag = new BitmapImage(new Uri(@"pack://application:,,,/Images/Uninstaller/win.ico"));
                                    break;
                            }
                        }
                        break;
                    case UninstallTypes.Store:
                        sourceFlag = new BitmapImage(new Uri(@"pack://application:,,,/Images/Uninstaller/Windows10.ico"));
                        break;
                    default:
                        // Other types throw, and the catch below turns that into null.
                        throw new ArgumentOutOfRangeException();
                }
                if (sourceFlag != null)
                {
                    // The image is frozen so the BitmapImage is read-only and can be used across
                    // threads.
                    sourceFlag.Freeze();
                    return sourceFlag;
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Tooltip counterpart of the image converter: the same three registry labels give
    /// Locale.BrokenApplicationLeftovers, Store gives Locale.ApplicationFromWindowsStore, and
    /// anything else gives null.
    /// </summary>
    public class UninstallLabelToToolTipSourceConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                UninstallTypes type = (UninstallTypes)values[0];

                switch (type)
                {
                    case UninstallTypes.Registry:
                        {
                            UninstallLabels labels = (UninstallLabels)values[1];
                            switch (labels)
                            {
                                case UninstallLabels.NonExistingHkcu:
                                case UninstallLabels.NonExistingHklm:
                                case UninstallLabels.NonExistingWow64:
                                    return App.CurrentApp.Locale.BrokenApplicationLeftovers;
                            }
                        }
                        // A registry entry with any other label leaves the switch here and returns
                        // null.
                        break;
                    case UninstallTypes.Store:
                        return App.CurrentApp.Locale.ApplicationFromWindowsStore;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts values[0] with IconToBitmapSourceConverter using 256 as the parameter; when that
    /// gives nothing, values[1] chooses between the 32 and 16 pixel unk.png fallback.
    /// </summary>
    public class UninstallIconToBitmapSourceConverter : IMultiValueConverter
    {

        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                BitmapSource src = new IconToBitmapSourceConverter().Convert(values[0], typeof(BitmapSource), 256, CultureInfo.CurrentCulture) as BitmapSource;
                if (src == null)
                {
                    // A true values[1] gives Images/Uninstaller/32/unk.png and anything else the
                    // 16 folder; Convert.ToBoolean also treats null as false.
                    int sz = System.Convert.ToBoolean(values[1]) ? 32 : 16;
                    src = new BitmapImage(new Uri(@"pack://application:,,,/Images/Uninstaller/" + sz + @"/unk.png"));
                }
                return src;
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
    }

    /// <summary>
    /// Computes the space left for text as width minus height, where a positive height first gets
    /// 10 added; width 300 and height 20 give 300 - 30 = 270, and a zero height leaves the full
    /// width.
    /// </summary>
    public class UninstallTextMaxWidthConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                double width = System.Convert.ToDouble(values[0]);
                double height = System.Convert.ToDouble(values[1]);
                if (height > 0)
                {
                    height += 10;
                }

                return width - height;
            }
            catch (Exception e)
            {
                // Conversion failures are written to the console, and the fixed width 200 is used
                // instead.
                Console.WriteLine(e);
            }

            return 200;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }

    /// <summary>
    /// Window variant of the label image converter: registry entries return null before the switch,
    /// so only Store entries get Windows10.ico, and unknown types throw and become null.
    /// </summary>
    internal sealed class UninstallLabelToBitmapSourceConverterForWindow : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                UninstallTypes type = (UninstallTypes)values[0];

                if (type == UninstallTypes.Registry)
                {
                    return null;
                }

                BitmapSource sourceFlag = null;
                switch (type)
                {
                    case UninstallTypes.Registry:
                        {
                            UninstallLabels labels = (UninstallLabels)values[1];
                            if (labels.HasFlag(UninstallLabels.NonExistingHkcu) || labels.HasFlag(UninstallLabels.NonExistingHklm) || labels.HasFlag(UninstallLabels.NonExistingWow64))
                            {
                                sourceFlag = new BitmapImage(new Uri(@"pack://application:,,,/Images/Uninstaller/win.ico"));
                            }
                        }
                        break;
                    case UninstallTypes.Store:
                        sourceFlag = new BitmapImage(new Uri(@"pack://application:,,,/Images/Uninstaller/Windows10.ico"));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                if (sourceFlag != null)
                {
                    sourceFlag.Freeze();
                    return sourceFlag;
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
