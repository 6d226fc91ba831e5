namespace Alvario.Modules.Language.Managers
{
    using Alvario.Infrastructure.Interfaces;
    using Alvario.Modules.Language.Providers;

    /// <summary>
    /// Hands TranslationManager the language files of the program's "Languages" folder, unless
    /// the program has given it a provider of its own.
    /// </summary>
    public class LanguageOperation : ILanguageOperation
    {
        private const string LanguagesFolder = "Languages";

        public void Initialize()
        {
            if (TranslationManager.Instance.TranslationProvider == null)
            {
                TranslationManager.Instance.TranslationProvider = new XmlTranslationProvider(LanguagesFolder);
            }
        }

        public void Run()
        {
        }

        /// <summary>
        /// Part of the licence gate: nothing in this module unlocks it, so it reports not activated.
        /// </summary>
        public bool CheckActivation() => false;
    }
}
