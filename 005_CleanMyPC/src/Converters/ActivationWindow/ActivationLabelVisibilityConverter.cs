/*
 * Decides whether the activation window shows the label or the button text for an activation type.
 * It returns Visible or Collapsed for the element named in the converter parameter, which is the
 * Label or ButtonText context. For any one input, at most one of the two contexts gets Visible, so
 * two elements bound to the same values never both show. Anything unmatched, and any exception,
 * collapses the element.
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
    public class ActivationLabelVisibilityConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // values[0] is the activation type. values[1] is read as
                // UniversalActivationContent only for English feature types, and values[2] as
                // UniversalActivationStep only for ReSubscription.
                var activationType = (UniversalActivationType) values[0];
                var context = parameter as string;
                switch (activationType)
                {
                    case UniversalActivationType.Common:
                    case UniversalActivationType.CompleteUninstallWinStore:
                        if (context == ApplicationConstants.Context.ButtonText)
                        {
                            return Visibility.Visible;
                        }
                        break;
                    case UniversalActivationType.MyComputer:
                    case UniversalActivationType.Hibernation:
                    case UniversalActivationType.RegistryMaintenance:
                    case UniversalActivationType.CompleteUninstall:
                    case UniversalActivationType.Autorun:
                    case UniversalActivationType.PrivacyGuard:
                    case UniversalActivationType.Shredder:
                    case UniversalActivationType.Extensions:
                        // The language test is an exact, case-sensitive match on "en" and
                        // short-circuits, so values[1] is read only for English. Example: English,
                        // Shredder, content other than Test or HappyDay, and parameter Label gives
                        // Visible. The same inputs with content Test give Visible only for
                        // ButtonText.
                        if (UserSettings.Current.InterfaceLanguage == "en" &&
                            !IsActivationTypeTest(values))
                        {
                            if (context == ApplicationConstants.Context.Label)
                            {
                                return Visibility.Visible;
                            }
                            break;
                        }
                        if (context == ApplicationConstants.Context.ButtonText)
                        {
                            return Visibility.Visible;
                        }
                        break;
                    case UniversalActivationType.ReSubscription:
                        // Resubscription shows the button text only once a step other than None is
                        // set; before that, both contexts collapse.
                        if ((UniversalActivationStep)values[2] != UniversalActivationStep.None)
                        {
                            if (context == ApplicationConstants.Context.ButtonText)
                            {
                                return Visibility.Visible;
                            }
                        }
                        break;
                }
            }
            catch 
            {
                //ignore
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// True for the Test and HappyDay content values, which switch English feature types from
        /// the label to the button text.
        /// </summary>
        private bool IsActivationTypeTest(object[] values)
        {
            var activationContent = (UniversalActivationContent) values[1];
            return activationContent == UniversalActivationContent.Test || activationContent == UniversalActivationContent.HappyDay;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
