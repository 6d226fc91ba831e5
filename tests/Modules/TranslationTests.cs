using System.Globalization;
using System.IO;
using Alvario.Modules.Language.Managers;
using Xunit;

namespace Tests.Modules
{
    public class TranslationTests
    {
        [Fact]
        public void Translate_ReadsTheKeyFromTheLanguageFile_AndFallsBackToTheKey()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string previousDirectory = Directory.GetCurrentDirectory();
            Directory.CreateDirectory(Path.Combine(folder, "Languages"));
            File.WriteAllText(Path.Combine(folder, "Languages", "de-DE.xml"), "<Locale><Cancel>Abbrechen</Cancel></Locale>");

            try
            {
                Directory.SetCurrentDirectory(folder);
                TranslationManager.Instance.TranslationProvider = null;
                new LanguageOperation().Initialize();
                TranslationManager.Instance.CurrentLanguage = new CultureInfo("de-DE");

                Assert.Equal("Abbrechen", TranslationManager.Instance.Translate("cancel"));
                Assert.Equal("Continue", TranslationManager.Instance.Translate("Continue"));

                TranslationManager.Instance.CurrentLanguage = new CultureInfo("fr-FR");
                Assert.Equal("Cancel", TranslationManager.Instance.Translate("Cancel"));
            }
            finally
            {
                Directory.SetCurrentDirectory(previousDirectory);
                TranslationManager.Instance.TranslationProvider = null;
                Directory.Delete(folder, true);
            }
        }
    }
}
