namespace CleanMyPC.Common
{
    /// <summary>
    /// Texts of the program's own errors, which are not shown to the user and so not translated.
    /// </summary>
    public static class LanguageConstants
    {
        public const string ShellViewValidateOverlayMessage = "The window has no overlay element to show its dialogs over.";
    }
}
