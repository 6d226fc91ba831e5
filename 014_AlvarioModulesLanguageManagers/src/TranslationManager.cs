namespace Alvario.Modules.Language.Managers
{
    using System.Globalization;
    using Alvario.Modules.Language.Providers;

    /// <summary>
    /// One translation source for the program: the provider it is handed and the language the
    /// program last chose.
    /// </summary>
    public class TranslationManager
    {
        public static TranslationManager Instance { get; } = new TranslationManager();

        public CultureInfo CurrentLanguage { get; set; } = CultureInfo.CurrentUICulture;

        public ITranslationProvider TranslationProvider { get; set; }

        /// <summary>
        /// The provider's text for the key in the current language; without a provider or a
        /// text, the key itself, so a caller that passes a plain text gets it back.
        /// </summary>
        public string Translate(string key)
        {
            string value = this.TranslationProvider?.Translate(key, this.CurrentLanguage) as string;

            return string.IsNullOrEmpty(value) ? key : value;
        }

        /// <summary>
        /// Translate(key), for XAML: {Binding [Key], Source={x:Static TranslationManager.Instance}}.
        /// </summary>
        public string this[string key] => this.Translate(key);
    }
}
