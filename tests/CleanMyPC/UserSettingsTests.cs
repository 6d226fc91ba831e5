using System;
using System.IO;
using System.Text;
using CleanMyPC.Common;
using Xunit;

namespace Tests.CleanMyPC
{
    public class UserSettingsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "cmpc-settings-" + Guid.NewGuid().ToString("N"));

        public UserSettingsTests()
        {
            Directory.CreateDirectory(folder);
            UserSettings.PathToSave = Path.Combine(folder, "settings-" + Guid.NewGuid().ToString("N") + ".xml");
            UserSettings.PathToSaveBackup = Path.Combine(folder, "backup");
            UserSettings.CanUpdateFromRemoteConfiguration = false;
            UserSettings.Current = null;
        }

        public void Dispose()
        {
            UserSettings.Current = null;
            Directory.Delete(folder, true);
        }

        [Fact]
        public void Save_WritesWhatLoadingReadsBack_Encrypted()
        {
            var settings = new UserSettings
            {
                TotalCleaned = 123456789,
                EnableSounds = true,
                ProbeId = "probe-7f3a",
                LastScanDate = new DateTime(2021, 3, 4, 5, 6, 7)
            };
            settings.Save(false);

            UserSettings loaded = UserSettings.GetObject(UserSettings.PathToSave);

            Assert.Equal(123456789, loaded.TotalCleaned);
            Assert.True(loaded.EnableSounds);
            Assert.Equal("probe-7f3a", loaded.VolumeSerialNumber);
            Assert.Equal(new DateTime(2021, 3, 4, 5, 6, 7), loaded.LastScanDate);
            byte[] file = File.ReadAllBytes(UserSettings.PathToSave);
            Assert.DoesNotContain("probe-7f3a", Encoding.UTF8.GetString(file));
        }

        /// <summary>
        /// Preferences edits a clone of the settings; settings that never had a language or a
        /// system culture list (a first start) clone with those lists left unset.
        /// </summary>
        [Fact]
        public void Clone_OfSettingsWithoutLanguageLists_CopiesTheRest()
        {
            var settings = new UserSettings { TotalCleaned = 42 };

            UserSettings copy = settings.Clone(null);

            Assert.Equal(42, copy.TotalCleaned);
            Assert.Null(copy.LanguageSettings);
        }
    }
}
