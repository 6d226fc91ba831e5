/*
 * Discount variant of the description converter that changes three contexts and inherits the rest.
 * Common replaces the stored values with the sale description and
 * UnlockWindowsHelper.Current.SizeCleanMyComputerB before formatting. MyComputer before and after
 * add the sale description to the bound values. All three read fields that the base Convert set
 * earlier in the same call.
 */
using CleanMyPC.Converters.ActivationWindows;

namespace CleanMyPC.Converters.ActivationWindow
{
    internal sealed class DiscountActivationTypeToTextConverter : DefaultActivationTypeToTextConverter
    {
        protected override object ProcessCommon()
        {
            values = new object[] { App.CurrentApp.Locale.PurchaseSaleDescriptionCommon, Common.UnlockWindowsHelper.Current.SizeCleanMyComputerB };
            return ProcessStringEmulation();
        }

        #region Overrides of DefaultActivationTypeToTextConverter

        protected override object ProcessMyComputerAfter()
        {
            return StringFormatEmulator.Instance.Convert(new[] { values[0], values[1], App.CurrentApp.Locale.PurchaseSaleDescriptionMyComputer },
                                                         targetType, null, culture);
        }

        protected override object ProcessMyComputerBefore()
        {
            return StringFormatEmulator.Instance.Convert(new[] { values[0], App.CurrentApp.Locale.PurchaseSaleDescriptionMyComputer },
                                                         targetType, null, culture);
        }

        #endregion
    }
}
