/*
 * Two multi-value converters style the icon of a leftover tree item by its trash type, and both
 * read only the first bound value. The size converter returns the icon width, hiding icons for
 * directory and registry groups. The icon converter returns the matching image and hands
 * application roots to the uninstall icon converter. Each swallows exceptions and falls back to a
 * default.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.ProgramLeftovers;

namespace CleanMyPC.Converters.ProgrammUninstall
{
    /// <summary>
    /// Requires the concrete LeftoverItemHierarchicalModel. Any other first value, or a type not in
    /// the switch, gets the default size 16.
    /// </summary>
    internal sealed class TrashesTypeToIconSizeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values[0] is LeftoverItemHierarchicalModel hierarchicalModel)
                {
                    switch (hierarchicalModel.TrashType)
                    {
                        case TrashType.Directory:
                        case TrashType.Registry:
                            // Zero size hides the icon for directory and registry groups, matching
                            // the null image from the converter below.
                            return (double)0;
                        case TrashType.StartMenu:
                        case TrashType.DesktopFile:
                        case TrashType.None:
                        case TrashType.Other:
                            return (double)16;
                        case TrashType.ApplicationRoot:
                            return (double)25;
                    }
                }
            }
            catch { }
            return (double)16;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    internal sealed class TrashesTypeToIconConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Matches on the interface, unlike the size converter, which needs the concrete
                // class.
                if (values[0] is ILeftoverItemHierarchicalModel path)
                {
                    switch (path.TrashType)
                    {
                        case TrashType.Directory:
                        case TrashType.Registry:
                            return null;
                        case TrashType.StartMenu:
                            // These paths are relative, so the Uri is built as relative.
                            return new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../../assets/img/html-logo_01.png", UriKind.Relative));
                        case TrashType.DesktopFile:
                            return new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../../assets/img/html-logo_01.png", UriKind.Relative));
                        case TrashType.None:
                            return new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../../assets/img/html-logo_01.png", UriKind.Relative));
                        case TrashType.Other:
                        return new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../../assets/img/html-logo_02.png", UriKind.Relative));
                        case TrashType.ApplicationRoot:
                            // If the item is not an ApplicationRootLeftoverHierarchicalModel, the
                            // cast gives null, reading Icon throws, and the catch returns no
                            // image.
                            ApplicationRootLeftoverHierarchicalModel appRootModel = path as ApplicationRootLeftoverHierarchicalModel;
                            // The icon and the value true are passed as the nested converter's two
                            // bound values.
                            return new UninstallIconToBitmapSourceConverter().Convert( new object[]{ appRootModel.Icon, true }, targetType, parameter, culture);
                        default:
                            // Unlisted types throw here, and the catch turns that into a null
                            // image.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
            catch { }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
