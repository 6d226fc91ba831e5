using System.Globalization;
using System.IO;
using System.Linq;
using Alvario.Modules.Language.Managers;
using ReminderSystem;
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

        /// <summary>
        /// The keys 005's onboarding and My Computer buttons, 010's regular clean reminder and the
        /// service's startup reminder translate, read from the language file shipped beside them.
        /// </summary>
        [Fact]
        public void ShippedLanguageFile_GivesEveryKeyTheProgramsTranslate()
        {
            // RegularCleanReminderInfo's keys are written out: its base holds a WPF control, which
            // Mono cannot load.
            string[] keys =
            {
                TranslationKeys.ButtonNext, TranslationKeys.LetsGetBackToCleaningUp33, "StopText",
                "RegularCleanReminderTitle", "RegularCleanReminderButtonText", "ReminderScanFiles_GoToScanFilesButton",
                "RegularCleanReminderNoUpdatesFound", "ReminderContentRegularCleanupWithSize",
                "RemindMeIn1", "RemindMeIn2", "RemindMeIn3", "RemindMeIn4", "x3Content"
            };
            var provider = new ReminderTranslationProvider();

            Assert.Empty(keys.Where(key => string.IsNullOrEmpty(provider.Translate(key, new CultureInfo("en-US")) as string)));
            Assert.Equal("Next", provider.Translate(TranslationKeys.ButtonNext, new CultureInfo("en-US")));
        }
    }
}
