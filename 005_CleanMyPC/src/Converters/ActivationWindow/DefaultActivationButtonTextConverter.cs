/*
 * Maps the activation type in values[0] to the purchase button caption through one virtual hook
 * per type, each returning a localized string. The converter parameter and any further values are
 * ignored. A subclass can change the caption for a single type by overriding its hook, while
 * Convert keeps the dispatch.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Converters.ActivationWindow
{
    internal class DefaultActivationButtonTextConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] must be a boxed UniversalActivationType. Any other value throws
            // InvalidCastException, which ActivationButtonTextConverter turns into an empty
            // string.
            var activationType = (UniversalActivationType)values[0];

            switch(activationType)
            {
                case UniversalActivationType.Common:
                    return ProcessCommon();
                case UniversalActivationType.MyComputer:
                    return ProcessMyComputer();
                case UniversalActivationType.Hibernation:
                    return ProcessHibernation();
                case UniversalActivationType.RegistryMaintenance:
                    return ProcessRegistryMaintenance();
                case UniversalActivationType.CompleteUninstall:
                    return ProcessCompleteUninstall();
                case UniversalActivationType.CompleteUninstallWinStore:
                    return ProcessCompleteUninstallWinStore();
                case UniversalActivationType.Autorun:
                    return ProcessAutorun();
                case UniversalActivationType.PrivacyGuard:
                    return ProcessPrivacyGuard();
                case UniversalActivationType.Shredder:
                    return ProcessShredder();
                case UniversalActivationType.Extensions:
                    return ProcessExtensions();
                case UniversalActivationType.ReSubscription:
                    return ProcessReSubscription();
            }

            // Reached only for enum values that have no case here; the wrapping
            // ActivationButtonTextConverter catches this and shows an empty caption.
            throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// ConvertBack is unsupported, so bindings that use this converter must be one-way.
        /// </summary>
        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion

        /// <summary>
        /// Resubscription asks for a new subscription rather than a license.
        /// </summary>
        protected virtual object ProcessReSubscription()
        {
            return App.CurrentApp.Locale.GetNewSubscription;
        }

        /// <summary>
        /// Common and CompleteUninstallWinStore show the plain buy caption, while every feature
        /// type from MyComputer through Extensions shows the buy-and-continue caption.
        /// </summary>
        protected virtual object ProcessCommon()
        {
            return App.CurrentApp.Locale.BuyLicense;
        }

        protected virtual object ProcessMyComputer()
        {
            return App.CurrentApp.Locale.BuyLicenseAndContinue;
        }

        protected virtual object ProcessHibernation()
        {
            return App.CurrentApp.Locale.BuyLicenseAndContinue;
        }

        protected virtual object ProcessRegistryMaintenance()
        {
            return App.CurrentApp.Locale.BuyLicenseAndContinue;
        }

        protected virtual object ProcessCompleteUninstall()
        {
            return App.CurrentApp.Locale.BuyLicenseAndContinue;
        }

        /// <summary>
        /// Uses the same caption as Common rather than the continue wording.
        /// </summary>
        protected virtual object ProcessCompleteUninstallWinStore()
        {
            return App.CurrentApp.Locale.BuyLicense;
        }

        protected virtual object ProcessAutorun()
        {
            return App.CurrentApp.Locale.BuyLicenseAndContinue;
        }

        protected virtual object ProcessPrivacyGuard()
        {
            return App.CurrentApp.Locale.BuyLicenseAndContinue;
        }

        protected virtual object ProcessShredder()
        {
            return App.CurrentApp.Locale.BuyLicenseAndContinue;
        }

        protected virtual object ProcessExtensions()
        {
            return App.CurrentApp.Locale.BuyLicenseAndContinue;
        }
    }
}
