/*
 * Produces the activation window's description text for the context named in the converter
 * parameter. Convert first stores the bound values, target type and culture in protected fields,
 * then dispatches to a parameterless virtual hook for that context. The hooks read those fields,
 * so one instance must not serve overlapping calls. Some hooks pass the bound values to
 * StringFormatEmulator, while others return a fixed localized string and ignore them. Subclasses
 * override single hooks to change one context.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters.ActivationWindows
{
    internal class DefaultActivationTypeToTextConverter : IMultiValueConverter
    {
        /// <summary>
        /// Set at the start of every Convert call and valid only for that call; subclasses may
        /// replace values before formatting.
        /// </summary>
        protected CultureInfo culture;
        protected Type targetType;
        protected object[] values;

        #region IMultiValueConverter Members

        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A parameter that is not a string throws InvalidCastException, and null or an unknown
            // context reaches the default case.
            var context = (string) parameter;

            this.values = values;
            this.targetType = targetType;
            this.culture = culture;


            switch (context)
            {
                case ApplicationConstants.Context.MyComputerBefore:
                    return ProcessMyComputerBefore();

                case ApplicationConstants.Context.MyComputerAfter:
                    return ProcessMyComputerAfter();

                case ApplicationConstants.Context.RegistryMaintenanceBefore:
                    return ProcessRegistryMaintenanceBefore();

                case ApplicationConstants.Context.RegistryMaintenanceAfter:
                    return ProcessRegistryMaintenanceAfter();

                case ApplicationConstants.Context.Autorun:
                    return ProcessAutorun();

                case ApplicationConstants.Context.UninstallerExtended:
                    return ProcessExtensions();

                case ApplicationConstants.Context.Hibernation:
                    return ProcessHibernation();

                case ApplicationConstants.Context.PrivacyGuard:
                    return ProcessPrivacyGuard();

                case ApplicationConstants.Context.Shredder:
                    return ProcessShredder();

                case ApplicationConstants.Context.CompleteUninstall:
                    return ProcessCompleteUninstall();

                case ApplicationConstants.Context.CompleteUninstallWinStore:
                    return ProcessCompleteUninstallWinStore();

                case ApplicationConstants.Context.Common:
                    return ProcessCommon();

                default:
                    // The calling ActivationTypeToTextConverter catches this and shows an empty
                    // string.
                    throw new IndexOutOfRangeException();
            }
        }

        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion

        protected virtual object ProcessAutorun()
        {
            return ProcessStringEmulationForAutorun();
        }

        protected virtual object ProcessCommon()
        {
            return ProcessStringEmulation();
        }

        /// <summary>
        /// This hook and the other fixed-text hooks return their localized limit description and
        /// ignore the bound values entirely.
        /// </summary>
        protected virtual object ProcessCompleteUninstall()
        {
            return App.CurrentApp.Locale.FullUninstallDescriptionLimit;
        }

        protected virtual object ProcessCompleteUninstallWinStore()
        {
            return App.CurrentApp.Locale.FullUninstallDescriptionLimitWinStore;
        }

        protected virtual object ProcessExtensions()
        {
            return App.CurrentApp.Locale.ExtensionDescriptionLimit;
        }

        protected virtual object ProcessHibernation()
        {
            return App.CurrentApp.Locale.HibernationDescriptionLimit;
        }

        protected virtual object ProcessMyComputerAfter()
        {
            return ProcessStringEmulation();
        }

        protected virtual object ProcessMyComputerBefore()
        {
            return ProcessStringEmulation();
        }

        protected virtual object ProcessPrivacyGuard()
        {
            return App.CurrentApp.Locale.PrivacyDescriptionLimit;
        }

        protected virtual object ProcessRegistryMaintenanceAfter()
        {
            return ProcessStringEmulation();
        }

        protected virtual object ProcessRegistryMaintenanceBefore()
        {
            return ProcessStringEmulation();
        }

        protected virtual object ProcessShredder()
        {
            return App.CurrentApp.Locale.ShredderDescriptionLimit;
        }

        /// <summary>
        /// Passes the whole bound values array, with no parameter, to the shared
        /// StringFormatEmulator, using the target type and culture of the current call.
        /// </summary>
        protected object ProcessStringEmulation()
        {
            return StringFormatEmulator.Instance.Convert(values, targetType, null, culture);
        }

        /// <summary>
        /// Applies only when a second value exists, that value is null, whitespace or not a string,
        /// and formatting returned a string. In that case one character is removed at the first
        /// case-insensitive "&lt;hot&gt;" in the text. The text must then contain "&lt;hot&gt;",
        /// because an index of -1 makes Remove throw ArgumentOutOfRangeException.
        /// </summary>
        protected object ProcessStringEmulationForAutorun()
        {
            var concatResult = StringFormatEmulator.Instance.Convert(values, targetType, null, culture) as string;
            if (values.Length > 1)
            {
                var statusString = values[1] as string;
                if ((string.IsNullOrWhiteSpace(statusString)) && (concatResult != null))
                {
                    var changehotIndex = concatResult.IndexOf("<hot>", StringComparison.OrdinalIgnoreCase);
                    return concatResult.Remove(changehotIndex, 1);
                }
            }

            return concatResult;
        }
    }
}
