using System;
using System.ServiceModel;
using System.Windows;

namespace Common
{
    public partial class LanguagesHelper
    {
        /// <summary>
        /// Explicit public parameterless constructor, so callers can create the helper with new.
        /// </summary>
        public LanguagesHelper()
        {
        }

        /// <summary>
        /// Looks the language code up in PossibleLanguageNames, ignoring case, e.g. "zh-chs" gives
        /// "Chinese (Simplified)". False, with a null name, for an unknown or missing code.
        /// </summary>
        public static bool CheckPossibleLanguageNames(string code, out string languageName)
        {
            languageName = null;
            if (string.IsNullOrEmpty(code))
                return false;
            foreach (var pair in PossibleLanguageNames)
            {
                if (string.Equals(pair.Key, code, StringComparison.OrdinalIgnoreCase))
                {
                    languageName = pair.Value;
                    return true;
                }
            }
            return false;
        }
    }
}
