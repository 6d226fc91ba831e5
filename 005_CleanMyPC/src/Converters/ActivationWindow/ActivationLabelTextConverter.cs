/*
 * Turns an activation type and an edition flag from a multi-binding into the localized label shown
 * in the activation window. Text is produced only when the converter parameter equals the Label
 * context. Any other parameter, a type without a label, or a failed cast gives an empty string.
 * Hibernation and Autorun choose between an Enable and a Disable string by the flag.
 */
using CleanMyPC.Common;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters.ActivationWindow
{
    public class ActivationLabelTextConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // values[0] must be a boxed UniversalActivationType and values[1] a boxed bool.
                // Both casts run before the context check, so a wrong second value, such as
                // DependencyProperty.UnsetValue while a binding is unresolved, gives an empty
                // string even for types that ignore the flag.
                var activationType = (UniversalActivationType) values[0];
                var editionStatus = (bool)values[1];

                var context = parameter as string;
                if (context == ApplicationConstants.Context.Label)
                {
                    switch (activationType)
                    {
                        // Common gets no label, and types not listed here, such as
                        // CompleteUninstallWinStore and ReSubscription, fall out of the switch to
                        // the empty string below.
                        case UniversalActivationType.Common:
                            return string.Empty;
                        case UniversalActivationType.MyComputer:
                            return App.CurrentApp.Locale.MyComputerActivationLabel;
                        case UniversalActivationType.Hibernation:
                            // True selects the Enable wording and false the Disable wording.
                            return editionStatus
                                       ? App.CurrentApp.Locale.HibernationActivationLabelEnable
                                       : App.CurrentApp.Locale.HibernationActivationLabelDisable;
                        case UniversalActivationType.RegistryMaintenance:
                            return App.CurrentApp.Locale.RegistryActivationLabel;
                        case UniversalActivationType.CompleteUninstall:
                            return App.CurrentApp.Locale.UninstallerActivationLabel;

                        case UniversalActivationType.Autorun:
                            return editionStatus
                                       ? App.CurrentApp.Locale.AutorunActivationLabelEnable
                                       : App.CurrentApp.Locale.AutorunActivationLabelDisable;

                        case UniversalActivationType.PrivacyGuard:
                           return App.CurrentApp.Locale.PrivacyActivationLabel;

                        case UniversalActivationType.Shredder:
                            return App.CurrentApp.Locale.ShredderActivationLabel;

                        case UniversalActivationType.Extensions:
                            return App.CurrentApp.Locale.ExtensionsActivationLabel;
                    }
                }
            }
            catch 
            {
                //ignore
            }

            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
