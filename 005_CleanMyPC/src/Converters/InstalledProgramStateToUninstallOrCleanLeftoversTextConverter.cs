using System;
using System.Globalization;
using System.Windows.Data;
using Alvario.Infrastructure.Uninstall;
using CleanMyPC.ViewModel.MainControls;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// The action text for an installed program's state: clean, once the program is gone and its
    /// leftovers were found; uninstall, the screen's start text, in every other state.
    /// </summary>
    public class InstalledProgramStateToUninstallOrCleanLeftoversTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as ProgramUninstallerState?)
            {
                case ProgramUninstallerState.SearchLeftoversCompleted:
                case ProgramUninstallerState.WaitToClean:
                case ProgramUninstallerState.CleanLeftovers:
                case ProgramUninstallerState.ReadyForCleanup:
                    return App.CurrentApp.Locale.Clean;
                default:
                    return App.GetLocalizedName(LocalizationResources.UninstallStart, App.CurrentApp.Locale);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
