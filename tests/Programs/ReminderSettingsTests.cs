using System.IO;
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
    }
}
