using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.ServiceModel;
using System.Threading;
using Alvario.Common.Helper;
using Alvario.Data.UserListsData;
using CleanMyPC.Common;
using Common;
using Common.UsbMonitorNTServiceReference;
using Common.Wcf;
using SearchHelper;

namespace CleanMyPCService.WCFServices.UsbMonitor
{
    /// <summary>
    /// The clean-up service of one USB device that DriveDetector saw inserted, hosted at the
    /// device's own address for the device's automatic-cleanup window: the window registers, asks
    /// for the clean or for the device to be ignored, and is closed when the device is removed.
    /// The device's junk is what its drive's recycle-bin folders hold.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class UsbMonitorNTService : IUsbMonitorNTService
    {
        private readonly WCFHostParameters host;
        private readonly Dictionary<string, long> files = new Dictionary<string, long>();
        private readonly List<string> directories = new List<string>();
        private volatile bool cancelled;
        private IUsbMonitorNTServiceCallback window;

        /// <summary>
        /// Without a drive, FindFiles looks for the drive on the device.
        /// </summary>
        public UsbMonitorNTService(string pnpId, string drive = null)
        {
            PnpId = pnpId;
            Drive = drive;
            host = WCFHostParameters.GetDefaultHostParameters(WCFServiceName.UsbMonitorNT, Uri.EscapeDataString(pnpId));
            host.ContractType = typeof(IUsbMonitorNTService);
            host.ServiceSingletonInstance = this;
        }

        /// <summary>
        /// The device as the insertion event names it; its removal event names it the same way.
        /// </summary>
        public string PnpId { get; }

        /// <summary>
        /// The root of the device's drive, as DriveInfo names it ("E:\").
        /// </summary>
        public string Drive { get; private set; }

        /// <summary>
        /// Lists the files and folders in the drive's recycle-bin folders (those RecycleCleaner
        /// names for a drive), opens the device's service for its window and, when there are any,
        /// starts the program's clean-up pop-up for the drive and the device.
        /// </summary>
        public void FindFiles()
        {
            Drive = Drive ?? FindDrive(PnpId);
            if (Drive == null)
                return;

            foreach (string recycler in RecycleCleaner.GetRecyclers(Drive).Where(Directory.Exists))
            {
                FileIOHelper.FindAllFileSystemEntries(new DirectoryInfo(recycler), "*", found => directories.AddRange(found.Select(dir => dir.FullName)),
                    found => found.ForEach(file => files[file.FullName] = file.Length), false, false);
            }

            host.Start();
            if (files.Count > 0)
                CmpProcessCreation.StartCleanMyPC(string.Join(" ", ExternalArgumentsConstants.USB_CLEANUP_ARGUMENT, CleanMyPC.Program.QuoteArgument(Drive), CleanMyPC.Program.QuoteArgument(PnpId)));
        }

        public bool RegisterWindow()
        {
            return RegisterWindow(OperationContext.Current.GetCallbackChannel<IUsbMonitorNTServiceCallback>());
        }

        public bool RegisterWindow(IUsbMonitorNTServiceCallback callback)
        {
            window = callback;
            return true;
        }

        /// <summary>
        /// Removes the listed files on a thread of its own, each only while it fits what is left of
        /// the allowance (negative: no limit), and the folders once every file is gone; the window
        /// is told the progress, then the size and count removed, whether a file was left for the
        /// allowance and whether one could not be removed.
        /// </summary>
        public void CleanTrashes(long availableSize)
        {
            cancelled = false;
            new Thread(() => Clean(availableSize)) { IsBackground = true, Name = "clean device" }.Start();
        }

        public void CancelCleanTrashes()
        {
            cancelled = true;
        }

        /// <summary>
        /// The device joins the user's flash list, whose devices DriveDetector leaves alone.
        /// </summary>
        public void AddToIgnoreList()
        {
            UserLists.Current.FlashList.Add(new ListEntry { DisplayPath = PnpId });
            XmlParser<UserLists>.SaveObject(UserLists.Current, UserLists.PathToSave);
        }

        /// <summary>
        /// The device is gone: its window closes and its service with it.
        /// </summary>
        public void SendCloseWindow()
        {
            CallWindow(callback => callback.CloseWindow());
            host.Close();
        }

        /// <summary>
        /// The drive of the disk whose PnP device id the device's object path names, once Windows
        /// has given its volume a letter; null for a device that is no disk.
        /// </summary>
        private static string FindDrive(string pnpId)
        {
            string deviceId = pnpId.Substring(pnpId.IndexOf('"') + 1).TrimEnd('"').Replace(@"\\", @"\");
            for (int attempt = 0; attempt < 5; attempt++)
            {
                ManagementObject disk = new ManagementClass("Win32_DiskDrive").GetInstances().Cast<ManagementObject>()
                    .FirstOrDefault(item => string.Equals(Convert.ToString(item["PNPDeviceID"]), deviceId, StringComparison.OrdinalIgnoreCase));
                if (disk == null)
                    return null;

                foreach (ManagementObject partition in disk.GetRelated("Win32_DiskPartition"))
                    foreach (ManagementObject logicalDisk in partition.GetRelated("Win32_LogicalDisk"))
                        return logicalDisk["DeviceID"] + @"\";
                Thread.Sleep(1000);
            }
            return null;
        }

        private void Clean(long availableSize)
        {
            long totalSize = Math.Max(1, files.Values.Sum());
            long processedSize = 0;
            long cleanedSize = 0;
            int cleanedItems = 0;
            int reportedProgress = 0;
            bool limitationDenied = false;
            bool securityDenied = false;
            foreach (KeyValuePair<string, long> file in files.ToList())
            {
                if (cancelled)
                    break;

                if (availableSize >= 0 && file.Value > availableSize - cleanedSize)
                {
                    limitationDenied = true;
                }
                else if (FileIOHelper.DeleteFile(file.Key))
                {
                    files.Remove(file.Key);
                    cleanedSize += file.Value;
                    cleanedItems++;
                }
                else
                {
                    securityDenied = true;
                }

                processedSize += file.Value;
                int progress = (int)(processedSize * 100 / totalSize);
                if (progress > reportedProgress)
                {
                    reportedProgress = progress;
                    CallWindow(callback => callback.ProgressChanged(progress));
                }
            }

            // Deeper folders first, so each is empty when its turn comes.
            if (files.Count == 0)
            {
                foreach (string directory in directories.OrderByDescending(directory => directory.Length))
                    FileIOHelper.DeleteDirectory(directory, true);
            }

            CallWindow(callback => callback.ProgressChanged(100));
            CallWindow(callback => callback.CleanFinished(cleanedSize, cleanedItems, limitationDenied, securityDenied));
        }

        /// <summary>
        /// A window that cannot be reached any more is dropped.
        /// </summary>
        private void CallWindow(Action<IUsbMonitorNTServiceCallback> call)
        {
            IUsbMonitorNTServiceCallback callback = window;
            if (callback == null)
                return;

            try
            {
                call(callback);
            }
            catch (Exception e)
            {
                CleanMyPCService.Log("USB window unreachable: " + e.Message);
                window = null;
            }
        }
    }
}
