/*
 * Builds the label or description text for one group of program leftovers from three bound values:
 * a name, a trash type and an item count. Directory and registry groups get localized group texts,
 * and labels also get the count appended. Other types show the raw name. Any failure, including
 * unset bindings or unhandled trash types, yields an empty string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace CleanMyPC.Converters.ProgrammUninstall
{
    public class NameToStringLeftoversConverter : IMultiValueConverter
    {

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Bindings that are not yet resolved deliver UnsetValue, so nothing is shown until
                // all three values exist.
                if (value[0] == DependencyProperty.UnsetValue ||
                    value[1] == DependencyProperty.UnsetValue || 
                    value[2] == DependencyProperty.UnsetValue) return string.Empty;

                // Parsing the ToString form accepts either a TrashType value or its name as a
                // string.
                TrashType trashType = (TrashType)Enum.Parse(typeof(TrashType), value[1].ToString());
                // This is a direct unboxing cast, so the count must be a boxed int; otherwise the
                // catch returns an empty string.
                int targetscounts = (int)value[2]; 

                if (parameter != null)
                {
                    if (parameter.ToString() == "Description")
                    {
                        return GetForNameDescription(value[0].ToString(),  targetscounts, trashType);
                    }
                }
                return GetForName(value[0].ToString(),  targetscounts, trashType);
            }
            catch
            {
                return string.Empty;
            }
        }

        private string GetForName(string name, int count, TrashType trashType)
        {
            var countStr = "";
            // E.g. count 3 gives " (3)". A count of zero or less adds no suffix.
            if (count > 0)
                countStr = " (" + count.ToString() + ")";
            
            switch (trashType)
            {
                case TrashType.Directory:
                    return App.CurrentApp.Locale.FoldersAndFiles + countStr;
                case TrashType.Registry:
                    return App.CurrentApp.Locale.RegistryItems + countStr;
                case TrashType.StartMenu:
                case TrashType.DesktopFile:
                case TrashType.None:
                case TrashType.Other:
                    return name;
                // Types not listed, such as ApplicationRoot, throw here and become an empty string
                // through the caller's catch.
                default:
                    throw new ArgumentOutOfRangeException(nameof(trashType), trashType, null);
            }
        }

        private string GetForNameDescription(string name, int count, TrashType trashType)
        {
            switch (trashType)
            {
                case TrashType.Directory:
                    return App.CurrentApp.Locale.FoldersAndFilesDescription;
                case TrashType.Registry:
                    return App.CurrentApp.Locale.RegistryItemsDescription;
                case TrashType.StartMenu:
                case TrashType.DesktopFile:
                case TrashType.None:
                case TrashType.Other:
                    return name;
                default:
                    throw new ArgumentOutOfRangeException(nameof(trashType), trashType, null);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
