using System;
using System.IO;
using Alvario.Data.UserListsData;
using CleanMyPCService.WCFServices.UsbMonitor;
using Common;
using Xunit;

namespace Tests.Programs
{
    /// <summary>
    /// The USB device's clean-up service, as DriveDetector creates it for an inserted device.
    /// </summary>
    public sealed class UsbMonitorTests : IDisposable
    {
        private const string Device = @"\\PC\root\cimv2:Win32_PnPEntity.DeviceID=""USB\\VID_0781&PID_5567\\4C530001""";
        private readonly string pathToSave = UserLists.PathToSave;
        private readonly string pathToSaveBackup = XmlParser<UserLists>.PathToSaveBackup;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "usb-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            UserLists.Current.FlashList.RemoveAll(entry => entry.DisplayPath == Device);
            UserLists.PathToSave = pathToSave;
            XmlParser<UserLists>.PathToSaveBackup = pathToSaveBackup;
            try
            {
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
                // The save's backup may still be writing.
            }
        }

        [Fact]
        public void AnIgnoredDevice_IsKeptInTheFlashListThatDriveDetectorChecks()
        {
            Directory.CreateDirectory(folder);
            UserLists.PathToSave = Path.Combine(folder, "userlists.xml");
            XmlParser<UserLists>.PathToSaveBackup = Path.Combine(folder, "backup");

            new UsbMonitorNTService(Device).AddToIgnoreList();

            // DriveDetector's own check on the next insertion; the list is saved for later runs.
            Assert.Contains(new ListEntry { DisplayPath = Device }, UserLists.Current.FlashList);
            Assert.Contains(new ListEntry { DisplayPath = Device }, UserLists.GetObject(UserLists.PathToSave).FlashList);
        }
    }
}
