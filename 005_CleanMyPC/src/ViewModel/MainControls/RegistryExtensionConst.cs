namespace CleanMyPC.ViewModel.MainControls
{
    /// <summary>
    /// Registry values of the browser-extensions screen, read and written through RegistryHelper.
    /// </summary>
    internal static class RegistryExtensionConst
    {
        /// <summary>Whether the screen's tutorial is still shown.</summary>
        public const string ExtensionWithTutorial = "ExtensionWithTutorial";
    }
}
