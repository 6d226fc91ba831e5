using System;
using System.Globalization;
using System.IO;
using Alvario.Modules.Language.Providers;

namespace CleanMyPCService.Helpers
{
    /// <summary>
    /// Texts for what the service sends to the user, from the main program's Locale files in the
    /// Languages folder beside the service, in the user's interface language; the key itself when
    /// there is no text.
    /// </summary>
    public static class ResourceHelper
    {
        private static readonly XmlTranslationProvider provider = new XmlTranslationProvider(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages"));

        public static string GetString(string key)
        {
            try
            {
                return provider.Translate(key, new CultureInfo(CleanMyPC.Common.UserSettings.Current.InterfaceLanguage)) as string ?? key;
            }
            catch (Exception)
            {
                return key;
            }
        }
    }
}
