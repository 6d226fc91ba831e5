namespace CleanMyPC.ViewModel.MainControls
{
    /// <summary>
    /// Texts of the My Computer screen in the current language; a text the language file lacks
    /// is given by its name.
    /// </summary>
    internal static class UILocalize
    {
        public static string ItemShellIvsName => Get(nameof(ItemShellIvsName));

        public static string InfectedItemsShell2 => Get(nameof(InfectedItemsShell2));

        public static string DiscountUniversalSaleLabelMyComputer => Get(nameof(DiscountUniversalSaleLabelMyComputer));

        public static string DiscountUniversalOfferLabelMyComputer => Get(nameof(DiscountUniversalOfferLabelMyComputer));

        private static string Get(string name)
        {
            return App.GetLocalizedName(name, App.CurrentApp?.Locale);
        }
    }
}
