using CleanMyPCService.Helpers;
using ReminderSystem.Reminders;
using Xunit;

namespace Tests.Programs
{
    /// <summary>
    /// The service's pop-up requests as the reminder program reads them from its arguments (the
    /// command line splits the request at its spaces).
    /// </summary>
    public class ReminderRequestTests
    {
        [Fact]
        public void TheServicesRequests_AreReadAsTheirReminderKinds()
        {
            RegularReminderManager afterScan = Read($"PopupType={GeneratedClassConstants.AfterCleaningPopup}|Specified App=3|2147483648|0");
            Assert.True(afterScan.IsRegularReminder());
            Assert.False(afterScan.IsChristmasReminder() || afterScan.IsTrashMonitor() || afterScan.IsUsbMonitor());

            Assert.True(Read(GeneratedClassConstants.AfterCleaningPopup).IsRegularReminder());
            Assert.True(Read($"PopupType={GeneratedClassConstants.ChristmasPopup}|Specified App=FirstNew").IsChristmasReminder());
            Assert.True(Read($"PopupType={GeneratedClassConstants.ShowDeletingTrashPopup}|Specified App=2").IsTrashMonitor());

            RegularReminderManager browser = Read($"PopupType={GeneratedClassConstants.BrowserClosedPopup}|Specified App=Chrome");
            Assert.False(browser.IsRegularReminder() || browser.IsChristmasReminder() || browser.IsTrashMonitor() || browser.IsUsbMonitor());
        }

        private static RegularReminderManager Read(string request) => new RegularReminderManager(request.Split(' '));
    }
}
