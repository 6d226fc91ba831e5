using System;
using System.IO;
using System.Threading;
using Alvario.Data.UserListsData;
using CleanMyPCService.WCFServices.UsbMonitor;
using Common;
using Common.UsbMonitorNTServiceReference;
using Xunit;

namespace Tests.Programs
{
    /// <summary>
    /// The USB device's clean-up service, as DriveDetector creates it for an inserted device; a
    /// temporary folder stands for the device's drive.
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

        [Fact]
        public void TheDrivesRecycleBin_StartsThePopUp_AndIsCleanedWithinTheAllowance()
        {
            string bin = Path.Combine(folder, "$Recycle.Bin", "S-1-5-21-1");
            Directory.CreateDirectory(Path.Combine(bin, "$RFOLDER"));
            File.WriteAllBytes(Path.Combine(bin, "$R1.txt"), new byte[100]);
            File.WriteAllBytes(Path.Combine(bin, "$RFOLDER", "a.txt"), new byte[300]);
            File.WriteAllBytes(Path.Combine(folder, "kept.txt"), new byte[50]);
            string drive = folder + Path.DirectorySeparatorChar;
            UsbMonitorNTService service = new UsbMonitorNTService(Device, drive);
            Window window = new Window();

            using (ProgramLaunches launches = new ProgramLaunches())
            {
                service.FindFiles();
                Assert.Equal(new[] { ProgramLaunches.ProgramPath + " -UsbCleanup \"" + drive + "\" " + @"""\\PC\root\cimv2:Win32_PnPEntity.DeviceID=\""USB\\VID_0781&PID_5567\\4C530001\""""" }, launches.Started);
            }

            service.RegisterWindow(window);
            service.CleanTrashes(150);
            Assert.Equal((100L, 1, true, false), window.Finished());
            Assert.True(File.Exists(Path.Combine(bin, "$RFOLDER", "a.txt")));

            service.CleanTrashes(-1);
            Assert.Equal((300L, 1, false, false), window.Finished());
            Assert.False(Directory.Exists(bin));
            Assert.True(File.Exists(Path.Combine(folder, "kept.txt")));
            service.SendCloseWindow();
        }

        private sealed class Window : IUsbMonitorNTServiceCallback
        {
            private readonly AutoResetEvent finished = new AutoResetEvent(false);
            private (long, int, bool, bool) result;

            public (long, int, bool, bool) Finished()
            {
                Assert.True(finished.WaitOne(TimeSpan.FromSeconds(30)));
                return result;
            }

            public void ProgressChanged(double currentProgress)
            {
            }

            public void CleanFinished(long cleanedSize, int numberOfCleanedItems, bool limitationDenied, bool securityDenied)
            {
                result = (cleanedSize, numberOfCleanedItems, limitationDenied, securityDenied);
                finished.Set();
            }

            public void CloseWindow()
            {
            }
        }
    }
}
