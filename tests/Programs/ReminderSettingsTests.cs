using System;
using System.IO;
using System.Linq;
using ReminderSystem.Reminders;
using Xunit;

namespace Tests.Programs
{
    public class ReminderSettingsTests
    {
        [Fact]
        public void ATypeTurnedOff_IsReadOffAfterReload_WhileTypesWithoutEntryShow()
        {
            string saved = ReminderSettings.PathToSaveDir;
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            ReminderSettings.PathToSaveDir = dir;
            try
            {
                ReminderSettings.ReloadCurrent();
                Assert.True(ReminderSettings.Current.GetSettingsForType(ReminderType.KILL_RecycleBin).IsShow);

                // As the reminder's "don't show again" box saves it, and the service reads it back.
                ReminderSettings.Current.GetSettingsForType(ReminderType.KILL_RecycleBin).IsShow = false;
                ReminderSettings.Current.Save();
                ReminderSettings.ReloadCurrent();

                Assert.False(ReminderSettings.Current.GetSettingsForType(ReminderType.KILL_RecycleBin).IsShow);
                Assert.True(ReminderSettings.Current.GetSettingsForType(ReminderType.RegularClean).IsShow);
            }
            finally
            {
                ReminderSettings.PathToSaveDir = saved;
                ReminderSettings.ReloadCurrent();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void EveryType_HasAnEntry_WithoutAFileAndWhenTheFileNamesOnlySome()
        {
            string saved = ReminderSettings.PathToSaveDir;
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            ReminderSettings.PathToSaveDir = dir;
            Directory.CreateDirectory(dir);
            var everyType = Enum.GetValues(typeof(ReminderType)).Cast<ReminderType>().ToArray();
            try
            {
                ReminderSettings.ReloadCurrent();
                Assert.Equal(everyType, ReminderSettings.Current.TypedSettings.Select(settings => settings.CurrentType).OrderBy(type => type).ToArray());

                File.WriteAllText(Path.Combine(dir, ReminderSettings.FileName),
                    "<ReminderSettings><TypedSettings><ReminderSettingsForType CurrentType=\"Memory\" IsShow=\"false\" /></TypedSettings></ReminderSettings>");
                var fromFile = ReminderSettingsGhost.Current.TypedSettings;
                Assert.Equal(everyType, fromFile.Select(settings => settings.CurrentType).OrderBy(type => type).ToArray());
                Assert.False(fromFile.Single(settings => settings.CurrentType == ReminderType.Memory).IsShow);
            }
            finally
            {
                ReminderSettings.PathToSaveDir = saved;
                ReminderSettings.ReloadCurrent();
                Directory.Delete(dir, true);
            }
        }
    }
}
