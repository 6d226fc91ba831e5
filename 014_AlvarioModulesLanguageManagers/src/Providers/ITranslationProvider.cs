using System.Collections.Generic;
using System.Globalization;

namespace Alvario.Modules.Language.Providers
{
    /// <summary>
    /// Provide a translation provider
    /// </summary>
    public interface ITranslationProvider
    {
        /// <summary>
        /// Gets the translation.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="currentLanguage">The current language.</param>
        /// <returns></returns>
        object Translate(string key, CultureInfo currentLanguage);

        /// <summary>
        /// Gets the languages.
        /// </summary>
        /// <value>
        /// The languages.
        /// </value>
        IEnumerable<CultureInfo> Languages { get; }

        /// <summary>
        /// Determines whether [is valid language] [the specified language].
        /// </summary>
        /// <param name="language">The language.</param>
        /// <returns>
        ///   <c>true</c> if [is valid language] [the specified language]; otherwise, <c>false</c>.
        /// </returns>
        bool ExistLanguage(CultureInfo language);
    }
}
