/*
 * Decides whether a button is shown, from the bound activation type and a string parameter naming
 * the button. "ShowCloseButton" and "ShowMyMacButton" mirror each other, so the two buttons are
 * never both visible. AutomaticTimeMachine and OptimizeSystemAllMemory show "ShowMyMacButton" and
 * hide the close button, and the other listed types do the reverse. Any other parameter, or any
 * exception, gives Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Converters
{
    public class ManualRemoveButtonToVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Both values must unbox to their enum types; otherwise the catch makes the result
                // Collapsed.
                var activationType = (UniversalActivationType)values[0];
                var activationTime = (UniversalActivationTime)values[1];
                var conditionType = parameter as string;

                if (conditionType == "ShowCloseButton")
                {
                    switch (activationType)
                    {
                        case UniversalActivationType.AutomaticTimeMachine:
                        case UniversalActivationType.OptimizeSystemAllMemory:
                            return Visibility.Collapsed;
                        case UniversalActivationType.Activated:
                        case UniversalActivationType.Hidden:
                        case UniversalActivationType.ActivityInProgress:
                        case UniversalActivationType.NotActivated:
                        case UniversalActivationType.Wait:
                        case UniversalActivationType.UnitradeNextVersionInfoViewModel:
                        case UniversalActivationType.AwokenWidget:
                            return Visibility.Visible;
                        // Types not listed, such as NeedRestart, land here and hide the close
                        // button. The branch below hides the other button for them too, so neither
                        // button shows.
                        default:
                            return Visibility.Collapsed;
                    }
                }

                if (conditionType == "ShowMyMacButton")
                {
                    switch (activationType)
                    {
                        case UniversalActivationType.AutomaticTimeMachine:
                        case UniversalActivationType.OptimizeSystemAllMemory:
                            return Visibility.Visible;
                        case UniversalActivationType.Activated:
                        case UniversalActivationType.Hidden:
                        case UniversalActivationType.ActivityInProgress:
                        case UniversalActivationType.NotActivated:
                        case UniversalActivationType.Wait:
                        case UniversalActivationType.UnitradeNextVersionInfoViewModel:
                        case UniversalActivationType.AwokenWidget:
                        default:
                            return Visibility.Collapsed;
                    }
                }
            }
            catch
            {
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Throws, so this converter only works in one-way bindings.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
