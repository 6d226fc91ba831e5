/*
 * Three multi-value converters decide whether a tree item's name content is shown. The first two
 * return a Visibility from two boolean bindings, with some conditions fixed as constants. The
 * third also checks a rename state and whether a path exists on disk. When its parameter is true,
 * it returns which kind of item to open instead of a visibility.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    public class TreeViewNameContentVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
                // Both values must be boxed bools. An unset binding makes the cast throw, as there
                // is no catch.
                bool isInTheListForSelect = (bool)values[0];
                bool isChecked = true;
                bool isSelectedFromList = (bool)values[1];
                bool isRename = false;
                // With the constants, the result is visible only when values[0] is true and
                // values[1] is false.
                return isInTheListForSelect && isChecked && !isSelectedFromList && !isRename ? Visibility.Visible : Visibility.Collapsed;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ForMyComputerTreeViewNameContentVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {

            // The cast still has to succeed, but the result below depends only on values[1]:
            // visible when it is false.
            bool isInTheListForSelect = (bool)values[0];
            bool isVisibleInListForSelect = true;
            bool isChecked = true;
                bool isSelectedFromList = (bool)values[1];
                bool isRename = false;
                return isVisibleInListForSelect && isChecked && !isSelectedFromList && !isRename ? Visibility.Visible : Visibility.Collapsed;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class TreeViewNameContentVisibilityConverterWithPath : IMultiValueConverter
    {
        /// <summary>
        /// Returned instead of a Visibility when the parameter is the boolean true.
        /// </summary>
        public enum WhatToOpen
        {
            None,
            File,
            Folder
        }

        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            
            try
            {
                bool isFocus = (bool)values[0];
                // values[0] must still be a bool for the cast above, but its value does not affect
                // the result.
                isFocus = true;
                bool isSelectedFromList = (bool)values[1];
                // Requires a boxed int. Zero sets isRename, which both result paths below need.
                bool isRename = (int)values[2] == 0;
                string path = values[3] as string;

                if (parameter != null)
                {
                    // Only a boxed true switches modes; the string "True" from markup does not
                    // match this pattern.
                    if (parameter is bool outDisplayValueType && outDisplayValueType)
                    {
                        if (isFocus && isRename && !isSelectedFromList)
                        {
                            // A folder wins over a file, and a null or missing path gives None.
                            if (System.IO.Directory.Exists(path))
                                return WhatToOpen.Folder;
                            else if (System.IO.File.Exists(path))
                                return WhatToOpen.File;
                        }
                        return WhatToOpen.None;    
                    }
                }

                return isFocus && isRename && !isSelectedFromList
                       && (System.IO.Directory.Exists(path) || System.IO.File.Exists(path))
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
            catch
            {
                if (parameter is bool outDisplayValueType && outDisplayValueType)
                {
                    return WhatToOpen.None;
                }
                return Visibility.Collapsed;
            }
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter,
                                    CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
