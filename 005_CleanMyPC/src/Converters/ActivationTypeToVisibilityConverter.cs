/*
 * Turns two bound values and a string parameter into a UI element's state. The bound values are an
 * activation type and an activation time, and the parameter names the element. For "Header" the
 * result is a VerticalAlignment; for every other name it is a Visibility. Each activation type
 * lists only the element names it shows, so most combinations end as Collapsed. Any exception is
 * swallowed and also ends in Collapsed, so the binding always gets a value; this covers a failed
 * unboxing, a missing value and an unexpected enum value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Converters
{
    public class ActivationTypeToVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Both casts run before any parameter test, so even "Header" needs two values of
                // the right enum types. A value that fails the unboxing, such as an unset binding,
                // sends control to the catch.
                var activationType = (UniversalActivationType)values[0];
                var activationTime = (UniversalActivationTime)values[1];
                var conditionType = parameter as string;

                // Only ActivityInProgress and AutomaticTimeMachine pin the header to the top;
                // every other type centres it, whether it is listed or not.
                if (conditionType == "Header")
                {
                    switch (activationType)
                    {
                        case UniversalActivationType.ActivityInProgress:
                        case UniversalActivationType.AutomaticTimeMachine:
                            return VerticalAlignment.Top;
                        case UniversalActivationType.Activated:
                        case UniversalActivationType.Hidden:
                        case UniversalActivationType.NotActivated:
                        case UniversalActivationType.Wait:
                        case UniversalActivationType.UnitradeNextVersionInfoViewModel:
                        case UniversalActivationType.OptimizeSystemAllMemory:
                        case UniversalActivationType.AwokenWidget:
                        default:
                            return VerticalAlignment.Center;
                    }
                }

                // The manual remove button is hidden only while an activity is in progress. It is
                // shown for every other type, including types the switch below never names.
                if (conditionType == "ManualRemoveButton")
                {
                    if (activationType == UniversalActivationType.ActivityInProgress)
                    {
                        return Visibility.Collapsed;
                    }

                    return Visibility.Visible;
                }

                // Each case returns Visible only for the element names it handles and otherwise
                // breaks to the final Collapsed. Showing a new element therefore means adding its
                // name under every type that should show it.
                switch (activationType)
                {
                    case UniversalActivationType.Hidden:
                        break;
                    case UniversalActivationType.ActivityInProgress:
                        if (conditionType == "ProgressBar")
                        {
                            return Visibility.Visible;
                        }

                        // The two progress panels are complements chosen by activation time:
                        // PreScan shows the progressing panel and PostUninstall shows the
                        // cleaned-progress panel. Example: ActivityInProgress at PostUninstall
                        // gives Visible for "ProgressBar_PanelCleanedProgress" and Collapsed for
                        // "ProgressBar_PanelProgressing".
                        if (conditionType == "ProgressBar_PanelProgressing")
                        {
                            switch (activationTime)
                            {
                                case UniversalActivationTime.PreScan:
                                    return Visibility.Visible;
                                case UniversalActivationTime.PostUninstall:
                                    return Visibility.Collapsed;
                                // Any other activation time throws here, and the catch below turns
                                // that into Collapsed.
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                        }

                        if (conditionType == "ProgressBar_PanelCleanedProgress")
                        {
                            switch (activationTime)
                            {
                                case UniversalActivationTime.PreScan:
                                    return Visibility.Collapsed;
                                case UniversalActivationTime.PostUninstall:
                                    return Visibility.Visible;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                        }

                        if (conditionType == "NotificatorGrid_TopOrientation")
                        {
                            return Visibility.Visible;
                        }

                        break;
                    case UniversalActivationType.Activated:
                        if (conditionType == "TextBlockSuccess")
                        {
                            return Visibility.Visible;
                        }

                        break;
                    // The panel rules match those of ActivityInProgress, but "ProgressBar" has no
                    // branch here, so the bar itself stays Collapsed for this type.
                    case UniversalActivationType.AutomaticTimeMachine:
                        if (conditionType == "NotificatorGrid_TopOrientation")
                        {
                            return Visibility.Visible;
                        }

                        if (conditionType == "ProgressBar_PanelProgressing")
                        {
                            switch (activationTime)
                            {
                                case UniversalActivationTime.PreScan:
                                    return Visibility.Visible;
                                case UniversalActivationTime.PostUninstall:
                                    return Visibility.Collapsed;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                        }

                        if (conditionType == "ProgressBar_PanelCleanedProgress")
                        {
                            switch (activationTime)
                            {
                                case UniversalActivationTime.PreScan:
                                    return Visibility.Collapsed;
                                case UniversalActivationTime.PostUninstall:
                                    return Visibility.Visible;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                        }

                        break;

                    // Wait and NeedRestart share one rule set: both show the progress bar and the
                    // post-uninstall actions grid.
                    case UniversalActivationType.Wait:
                    case UniversalActivationType.NeedRestart:
                        if (conditionType == "ProgressBar")
                        {
                            return Visibility.Visible;
                        }

                        if (conditionType == "PostUninstallActionsGrid")
                        {
                            return Visibility.Visible;
                        }

                        break;
                    case UniversalActivationType.OptimizeSystemAllMemory:
                        if (conditionType == "PostUninstallOptimizeSystemMemoryOptions")
                        {
                            return Visibility.Visible;
                        }

                        break;
                    case UniversalActivationType.NotActivated:
                        break;
                    case UniversalActivationType.UnitradeNextVersionInfoViewModel:
                        break;
                    case UniversalActivationType.AwokenWidget:
                        if (conditionType == "AwokenWidgetGrid")
                        {
                            return Visibility.Visible;
                        }

                        break;
                    // An activation type with no case throws, which the catch also maps to
                    // Collapsed.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception)
            {
            }

            // Reached after any break or a swallowed exception.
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
