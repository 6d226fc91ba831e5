namespace Alvario.Modules.Language.Managers
{
    /// <summary>
    /// Keys of texts read through TranslationManager; a key with no text is shown as it is.
    /// </summary>
    public static class TranslationKeys
    {
        public const string ButtonNext = "ButtonNext";
        public const string LetsGetBackToCleaningUp33 = "LetsGetBackToCleaningUp33";
    }
}
