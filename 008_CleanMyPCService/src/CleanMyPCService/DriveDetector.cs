/*
 * Watches WMI for USB controller device arrivals and removals, and ties each arriving device to a
 * UsbMonitorNTService when automatic junk cleaning is enabled. StartUsbDetection registers a WQL
 * watcher that WMI evaluates every 3 seconds, and UsbEventArrived then branches on creation versus
 * deletion. The static usbCleaningServices list is the state shared between the two branches.
 * Insertion adds a service built from the device's Dependent reference, and removal looks it up by
 * PnpId, closes its window and drops it from the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Security.Principal;
using System.Security.AccessControl;
using Microsoft.Win32;
using CleanMyPCService.WCFServices.UsbMonitor;

namespace CleanMyPCService
{
	/// <summary>
	/// Provides notification of drive insertion and removal events.
	/// </summary>
	public class DriveDetector
	{
		public static ManagementEventWatcher w = null;
		/// <summary>
		/// Filled on insertion and drained on removal; here only the event handler touches it.
		/// </summary>
		public static List<UsbMonitorNTService> usbCleaningServices = new List<UsbMonitorNTService>();

		/// <summary>
		/// Creates an instance of DriveDetector.
		/// </summary>
		public DriveDetector()
		{

		}

		#region Methods
		/// <summary>
		/// Starts watching for USB device events.
		/// </summary>
		public static void StartUsbDetection()
		{
			ManagementOperationObserver observer = new ManagementOperationObserver();
			ManagementScope scope = new ManagementScope(
				"root\\CIMV2");
			scope.Options.EnablePrivileges = true;
			// Any failure while building or starting the watcher is swallowed without logging,
			// leaving w unstarted and detection off.
			try
			{
				// __InstanceOperationEvent covers creation, deletion and modification.
				// WithinInterval sets the 3-second polling period.
				WqlEventQuery query = new WqlEventQuery()
				{
					EventClassName = "__InstanceOperationEvent",
					WithinInterval = new TimeSpan(0, 0, 3),
					Condition = @"TargetInstance ISA 'Win32_USBControllerdevice'"
				};
				w = new ManagementEventWatcher(query);
				w.EventArrived += new EventArrivedEventHandler(UsbEventArrived);
				w.Start();
				CleanMyPCService.Log("StartDrive");
			}
			catch(Exception e)
			{
			}
		}

		/// <summary>
		/// UsbEventArrived
		/// </summary>
		public static void UsbEventArrived(object sender, EventArrivedEventArgs e)
		{
			try
			{
				ManagementBaseObject obj = null;
				obj = e.NewEvent;
				// Modification events match neither branch and are ignored.
				if(obj.ClassPath.ClassName == "__InstanceCreationEvent")
				{
					// do logic for insertion
					CleanMyPC.Common.UserSettings.Current = null;
					if(CleanMyPC.Common.UserSettings.Current.AutomaticCleanSystemJunk)
					{
						// Walks the event's properties and stops at the first one holding an
						// embedded object, whose Dependent reference identifies the device.
						var enumerator = e.NewEvent.Properties.GetEnumerator();
						while(enumerator.MoveNext())
						{
							obj = enumerator.Current.Value as ManagementBaseObject;
							if(obj != null)
							{
								var driveLetter = obj["Dependent"].ToString().Trim();
								CleanMyPCService.Log("NewDeviceInserted: " + driveLetter);
								// A device already on the user's FlashList is logged and not
								// monitored.
								var contains = Alvario.Data.UserListsData.UserLists.Current.FlashList.Contains(new Common.ListEntry { DisplayPath = driveLetter });
								if(!contains)
								{
									var ntService = new UsbMonitorNTService(driveLetter);
									usbCleaningServices.Add(ntService);
									ntService.FindFiles();
									break;
								}
								else
								{
									CleanMyPCService.Log("NewDeviceInserted Skipped: " + driveLetter);
									break;
								}
							}
						}
					}
				}
				else if(obj.ClassPath.ClassName == "__InstanceDeletionEvent")
				{
					var enumerator = e.NewEvent.Properties.GetEnumerator();
					while(enumerator.MoveNext())
					{
						obj = enumerator.Current.Value as ManagementBaseObject;
						if(obj != null)
						{
							var deviceId = obj["Dependent"].ToString().Trim();
							CleanMyPCService.Log("DeviceRemoved: " + deviceId);
							// Find returns null when nothing matches, and Remove(null) then simply
							// returns false.
							var usbService = usbCleaningServices.Find(x => x.PnpId == deviceId);
							if(usbService != null)
							{
								usbService.SendCloseWindow();
							}
							var removeResult = usbCleaningServices.Remove(usbService);
							break;
						}
					}
				}
			}
			catch(Exception ex)
			{
				CleanMyPCService.Log("Usbevent: " + ex.Message);
			}
		}

		/// <summary>
		/// Finalizing any instance stops the static watcher shared by the whole class, even though
		/// StartUsbDetection itself creates no instance.
		/// </summary>
		~DriveDetector()
		{
			if(w != null)
			{
				w.Stop();
			}
		}
		#endregion
	}
}
