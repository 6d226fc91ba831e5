/*
 * Gathers facts about the Windows host: OS version and processor platform, virtualization vendor,
 * BIOS vendor, system model, logged-on user, system-drive sizes, and identifiers derived from the
 * system drive. Most answers are worked out on first use and kept in static nullable fields, so
 * later calls reuse them for the life of the process. Drive identifiers try two routines from the
 * native RestorePoints library, then WMI, and last the values held by ISettingsController; when
 * none is usable a new ProbeId is assigned and InvalidNBR is set. GetShortUserName hashes one of
 * these identifiers, and GetOSVersion builds a digit string from OsVersion and OsPlatform.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
	public static class SystemProfiler
	{
		#region "8. DIMENSIONI (CONSTANT)"

		/// <summary>
		/// WMI namespace used by every ManagementObjectSearcher in this class.
		/// </summary>
		private const string cstrScope = @"root\CIMV2";
		/// <summary>
		/// Query over Win32_ComputerSystem; it serves both GetLoggedInUserName (UserName column)
		/// and GetSystemModel (Model column).
		/// </summary>
		private const string cstrLoggenInUser = "SELECT * FROM Win32_ComputerSystem";

		#endregion "8. DIMENSIONI (CONSTANT)"

		#region "9. DIMENSIONI (STATIC)"

		/// <summary>
		/// Caches for OsVersion and OsPlatform; null means not yet worked out, and a lookup that
		/// sets nothing leaves them null so the next access tries again.
		/// </summary>
		private static ReadableOSVersion? osVersion;
		private static Platform? osPlatform;

		#endregion "9. DIMENSIONI (STATIC)"

		#region "Constants"

		/// <summary>
		/// Values compared with SYSTEM_INFO.wProcessorArchitecture in OsPlatform; IA64 and AMD64
		/// both map to Platform.X64.
		/// </summary>
		internal const ushort PROCESSOR_ARCHITECTURE_INTEL = 0;
		internal const ushort PROCESSOR_ARCHITECTURE_IA64 = 6;
		internal const ushort PROCESSOR_ARCHITECTURE_AMD64 = 9;
		internal const ushort PROCESSOR_ARCHITECTURE_UNKNOWN = 0xFFFF;

		#endregion "Constants"

		/// <summary>
		/// Native export that writes the serial of the given drive into the buffer; callers treat a
		/// return value of 0 as success and anything else as failure.
		/// </summary>
		[DllImport("RestorePoints", CharSet = CharSet.Ansi)]
		private static extern uint GetHardDriveSerialNumberUsingPhysicalAccess(char driveLetter, StringBuilder outSerialNumber);

		[DllImport("RestorePoints", CharSet = CharSet.Ansi)]
		private static extern uint GetHardDriveSerialNumberUsingSmart(char driveLetter, StringBuilder outSerialNumber);

		#region "1. DIMENSIONI (PRIVATE)"

		private static string biosNBR = string.Empty;
		/// <summary>
		/// Tri-state cache for IsSunSystem: null until the registry has been read or the setter has
		/// been used.
		/// </summary>
		private static bool? sun = null;
		/// <summary>
		/// Caches for the two drive-identifier lookups; the test is "!= null", so an empty string
		/// stored here is returned as is on later calls.
		/// </summary>
		private static string? driveSerialNumber = null;
		private static string? driveSerialNumberOrMacAddress = null;
		private static SystemVirtualizationType? systemVirtualization;

		#endregion "1. DIMENSIONI (PRIVATE)"

		#region "3. DIMENSIONI (PUBLIC)"

		/// <summary>
		/// True when the HKLM key named by Software.RegistryKeyProgrammi holds a value called
		/// "SUN"; read once, then served from the cache.
		/// </summary>
		public static bool IsSunSystem
		{
			get
			{
				if (!sun.HasValue)
				{
					RegistryKey? key = null;
					try
					{
						// OpenSubKey returns null for a missing key, so the dereference on the
						// next line throws and the catch records false.
						key = Registry.LocalMachine.OpenSubKey(Software.RegistryKeyProgrammi);

						sun = key!.GetValue("SUN") == null ? false : true;

					}
					catch
					{
						sun = false;
					}
					finally
					{
						if (key is not null)
							key.Close();
					}
				}
				return sun!.Value;
			}
			set
			{
				// Assigning replaces the cached answer, and the registry is not read again
				// afterwards.
				sun = value;
			}
		}
		#endregion "3. DIMENSIONI (PUBLIC)"

		#region "4. METODI (PUBLIC)"

		/// <summary>
		/// Returns the WMI VolumeSerialNumber of the logical disk that holds the system folder, or
		/// the settings fallback if WMI fails or gives nothing.
		/// </summary>
		public static string GetVolumeSerialNumber(ISettingsController Settings)
		{
			try
			{
				// The first character of the system folder path gives the drive, so
				// "C:\Windows\system32" yields "C:".
				string drvLetter = Environment.GetFolderPath(Environment.SpecialFolder.System).Substring(0, 1) + @":";
				ManagementObject disk = new(@"win32_logicaldisk.deviceid=""" + drvLetter + @"""");
				disk.Get();
				if (string.IsNullOrEmpty(disk["VolumeSerialNumber"] as string))
				{
					// An empty serial is sent on purpose to the catch, so it gets the same
					// fallback as a WMI failure.
					throw new Exception();
				}
				return disk["VolumeSerialNumber"] as string;
			}
			catch
			{
				if (!string.IsNullOrEmpty(Settings.VolumeSerialNumber))
				{
					return Settings.VolumeSerialNumber;
				}
				else
				{
					// No stored serial either: a new ProbeId is recorded and the invalid flag is
					// raised before the stored value is returned anyway.
					Settings.ProbeId = Guid.NewGuid().ToString();
					Settings.InvalidNBR = true;
					return Settings.VolumeSerialNumber;
				}

			}
		}

		/// <summary>
		/// True when GetDriveSerialNumber ends with null or an empty string, including the case
		/// where the settings fallback is empty.
		/// </summary>
		public static bool IsInvalidDriveSerialNumber(ISettingsController Settings)
		{
			return string.IsNullOrEmpty(GetDriveSerialNumber(Settings));
		}

		/// <summary>
		/// Tries the physical-access routine, then SMART, then WMI, and returns the first success;
		/// only these successes are cached in driveSerialNumber, while settings fallbacks are not.
		/// </summary>
		private static string GetDriveSerialNumber(ISettingsController Settings)
		{
			if (driveSerialNumber != null)
				return driveSerialNumber;

			try
			{
				// Get Windows System Drive letter
				char drive = Environment.GetFolderPath(Environment.SpecialFolder.System)[0];

				// Get Serial Number using Physical Access method first
				var trueSerial = new StringBuilder(100);
				// Starts as a non-zero value, so an exception thrown by the native call counts as
				// a failure.
				uint returnCode = 1;
				try
				{
					returnCode = GetHardDriveSerialNumberUsingPhysicalAccess(drive, trueSerial);
				}
				catch { }

				// A zero return is taken as success even if the buffer is empty, and that empty
				// string is then cached.
				if (returnCode == 0)
				{
					driveSerialNumber = trueSerial.ToString();
					return driveSerialNumber;
				}

				// if error, try to get it using SMART method
				var spoofedSerial = new StringBuilder(100);
				try
				{
					returnCode = GetHardDriveSerialNumberUsingSmart(drive, spoofedSerial);
				}
				catch { }

				if (returnCode == 0)
				{
					driveSerialNumber = spoofedSerial.ToString();
					return driveSerialNumber;
				}

				// if error, try to get it using WMI method
				String driveLetter = drive + @":";

				// Walks from each physical disk through its related objects and partitions down to
				// logical disks, looking for the one whose DeviceID matches the system drive, for
				// example "C:".
				foreach (ManagementObject wmiDiskDrive in new ManagementClass(@"Win32_DiskDrive").GetInstances())
				{
					foreach (ManagementObject wmiPhysicalMedia in wmiDiskDrive.GetRelated(@"Win32_DiskDrive"))
					{
						foreach (ManagementObject wmiDiskPartition in wmiPhysicalMedia.GetRelated(@"Win32_DiskPartition"))
						{
							foreach (ManagementObject wmiLogicalDisk in wmiDiskPartition.GetRelated(@"Win32_LogicalDisk"))
							{
								if (string.Equals(wmiLogicalDisk["DeviceID"].ToString(), driveLetter))
								{
									String serNumber = wmiDiskDrive["SerialNumber"].ToString().Trim();
									if (string.IsNullOrEmpty(serNumber))
									{
										// The matching disk has a blank SerialNumber, so control
										// jumps to the outer catch and on to the settings
										// fallback.
										throw new Exception();
									}

									driveSerialNumber = serNumber;
									return driveSerialNumber;
								}
							}
						}
					}
				}

				// No logical disk matched the system drive.
				if (!string.IsNullOrEmpty(Settings.VolumeSerialNumber))
				{
					return Settings.VolumeSerialNumber;
				}
				else
				{
					Settings.ProbeId = Guid.NewGuid().ToString();
					Settings.InvalidNBR = true;
					return Settings.VolumeSerialNumber;
				}
			}
			catch
			{
				if (!string.IsNullOrEmpty(Settings.VolumeSerialNumber))
				{
					return Settings.VolumeSerialNumber;
				}
				else
				{
					Settings.ProbeId = Guid.NewGuid().ToString();
					Settings.InvalidNBR = true;
					return Settings.VolumeSerialNumber;
				}
			}
		}

		/// <summary>
		/// Same order of attempts as GetDriveSerialNumber, but an empty native result falls through
		/// to the next method, and the network cards are tried before the settings fallback.
		/// </summary>
		private static string GetDriveSerialNumberOrMacAddress(ISettingsController Settings)
		{
			if (driveSerialNumberOrMacAddress != null)
				return driveSerialNumberOrMacAddress;

			try
			{
				// Get Windows System Drive letter
				char drive = Environment.GetFolderPath(Environment.SpecialFolder.System)[0];

				// Get Serial Number using Physical Access method first
				var trueSerial = new StringBuilder(100);
				uint returnCode = 1;
				try
				{
					returnCode = GetHardDriveSerialNumberUsingPhysicalAccess(drive, trueSerial);
				}
				catch { }

				if (returnCode == 0)
				{
					// An empty string stored here is not null, so a later call returns it straight
					// from the cache.
					driveSerialNumberOrMacAddress = trueSerial.ToString();
					if (!string.IsNullOrEmpty(driveSerialNumberOrMacAddress))
					{
						return driveSerialNumberOrMacAddress;
					}
				}

				// if error, try to get it using SMART method
				var spoofedSerial = new StringBuilder(100);
				try
				{
					returnCode = GetHardDriveSerialNumberUsingSmart(drive, spoofedSerial);
				}
				catch { }

				if (returnCode == 0)
				{
					driveSerialNumberOrMacAddress = spoofedSerial.ToString();
					if (!string.IsNullOrEmpty(driveSerialNumberOrMacAddress))
					{
						return driveSerialNumberOrMacAddress;
					}
				}

				// if error, try to get it using WMI method
				String driveLetter = drive + @":";

				ManagementClass mgmtClass = new ManagementClass(@"Win32_DiskDrive");
				// Cleared when the matching logical disk has a blank serial; every loop level
				// checks it and stops, and control moves on to the network-adapter stage.
				bool count = true;
				foreach (ManagementObject moPhysical in mgmtClass.GetInstances())
				{
					if (!count)
					{
						break;
					}

					foreach (ManagementObject wmiDiskDrive in moPhysical.GetRelated(@"Win32_DiskDrive"))
					{
						if (!count)
						{
							break;
						}

						foreach (ManagementObject wmiPhysicalMedia in wmiDiskDrive.GetRelated(@"Win32_DiskPartition"))
						{
							if (!count)
							{
								break;
							}

							foreach (ManagementObject wmiDiskPartition in wmiPhysicalMedia.GetRelated(@"Win32_LogicalDisk"))
							{
								if (string.Equals(wmiDiskPartition["DeviceID"].ToString(), driveLetter))
								{
									var macToTest = moPhysical["SerialNumber"].ToString().Trim();
									if (!string.IsNullOrEmpty(macToTest))
									{
										driveSerialNumberOrMacAddress = macToTest;
										return driveSerialNumberOrMacAddress;
									}
									count = false;
									break;
								}
							}
						}
					}
				}
				try
				{
					// Collects the MAC addresses of adapters that are Up and picks the first one
					// after sorting, so enumeration order does not matter: for ["A0B1C2D3E4F5",
					// "001122334455"] it returns "001122334455".
					var adapters = NetworkInterface.GetAllNetworkInterfaces();
					var macsAdresses = new List<string>();
					foreach (var adapter in adapters)
					{
						if (adapter.OperationalStatus == OperationalStatus.Up)
						{
							var currentMacAddress = adapter.GetPhysicalAddress().ToString();
							if (!string.IsNullOrEmpty(currentMacAddress))
							{
								macsAdresses.Add(currentMacAddress);
							}
						}
					}

					if (macsAdresses.Count() > 0)
					{
						macsAdresses.Sort();
						driveSerialNumberOrMacAddress = macsAdresses[0];
						return driveSerialNumberOrMacAddress;
					}
				}
				catch
				{
				}

				// Reached when neither the disk nor any adapter gave a value.
				if (!string.IsNullOrEmpty(Settings.VolumeSerialNumber))
				{
					return Settings.VolumeSerialNumber;
				}
				else
				{
					Settings.ProbeId = Guid.NewGuid().ToString();
					Settings.InvalidNBR = true;
					return Settings.VolumeSerialNumber;
				}

			}
			catch
			{
				if (!string.IsNullOrEmpty(Settings.VolumeSerialNumber))
				{
					return Settings.VolumeSerialNumber;
				}
				else
				{
					Settings.ProbeId = Guid.NewGuid().ToString();
					Settings.InvalidNBR = true;
					return Settings.VolumeSerialNumber;
				}
			}
		}

		public static string GetShortUserName(ISettingsController Settings, bool useV = false, bool notUseV = false)
		{
			// Picks the identifier to hash: the drive serial with MAC fallback by default, or the
			// drive serial alone when useV is set or Builder.RallaroTarget() is true; notUseV
			// overrides both and forces the MAC-capable path.
			string userToHash = ((!useV && !Builder.RallaroTarget()) || notUseV) ? GetDriveSerialNumberOrMacAddress(Settings) : GetDriveSerialNumber(Settings);

			// An empty key makes bytesFromText a zero-length array, so hmac and hmac3 are digests
			// of empty input.
			string key = string.Empty;
			Byte[] bytesKey = System.Text.UTF8Encoding.UTF8.GetBytes(userToHash);
			Byte[] bytesFromText = System.Text.UTF8Encoding.UTF8.GetBytes(key);
			using MD5 md = MD5.Create();
			using HMACSHA1 hmacsha1 = new();
			using MemoryStream data = new();

			// do the first
			Byte[] hash = md.ComputeHash(bytesKey);
			Byte[] hmac = md.ComputeHash(bytesFromText);
			// The parameterless HMACSHA1 constructor creates a random key, which is used for both
			// HMAC calls on this instance.
			Byte[] hmac2 = hmacsha1.ComputeHash(bytesKey);
			Byte[] hmac3 = hmacsha1.ComputeHash(bytesFromText);
			data.Write(hash, 0, hash.Length);
			data.Write(hmac2, 0, hmac2.Length);

			// The 16-byte MD5 of hash+hmac2, in hyphenated hex form, is 47 characters long ("XX-"
			// fifteen times plus "XX").
			string hmac1 = BitConverter.ToString(md.ComputeHash(data.ToArray()));

			data.SetLength(0); // reset memory stream

			// do the second
			data.Write(hmac, 0, hmac.Length);
			data.Write(hmac3, 0, hmac3.Length);
			// The 20-byte HMAC of hmac+hmac3 adds 59 more hyphenated characters, so hmac1 reaches
			// 106 characters.
			Byte[] hmac4 = hmacsha1.ComputeHash(data.ToArray());
			hmac1 = hmac1 + BitConverter.ToString(hmac4);
			// The first 16 and last 16 characters each hold 5 hyphens, so after the next line
			// removes them 22 hex digits remain.
			string hmac5 = hmac1.Substring(0, 16) + hmac1.Substring(hmac1.Length - 16);

			hmac5 = hmac5.Replace("-", string.Empty);
			Byte[] bytesFromText1 = System.Text.UTF8Encoding.UTF8.GetBytes(hmac5);
			// The 16 raw MD5 bytes are decoded as UTF-8 text (not hex), then any "-" is removed
			// and the text is lower-cased.
			return System.Text.UTF8Encoding.UTF8.GetString(
				md.ComputeHash(bytesFromText1)).Replace("-", "").ToLower();
		}

		/// <summary>
		/// Builds a digit string from the string form of OsVersion: dots are removed and "10"
		/// becomes "906"; an exception or an empty result gives "0".
		/// </summary>
		public static string GetOSVersion()
		{
			string osversion = null;
			try
			{
				osversion = OsVersion.ToString().Replace(".", string.Empty).Replace("10", "906").Replace("10", OsPlatform.ToString().Replace(".", string.Empty));
			}
			catch { }
			if (string.IsNullOrEmpty(osversion))
				osversion = "0";
			return osversion;
		}

		/// <summary>
		/// Reads UserName from the first Win32_ComputerSystem row; no row, or a null UserName
		/// (ToString throws), gives an empty string.
		/// </summary>
		public static string GetLoggedInUserName()
		{
			var username = string.Empty;
			try
			{
				foreach (ManagementObject mo in new ManagementObjectSearcher(cstrScope, cstrLoggenInUser).Get())
				{
					username = mo["UserName"].ToString();
					break;
				}
			}
			catch
			{
				username = string.Empty;
			}
			return username;
		}

		#region OSVersion

		[DllImport("kernel32.dll")]
		private static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

		#pragma warning disable CA1815
#pragma warning disable IDE1002
		/// <summary>
		/// Sequential layout that mirrors the native version-info record; dwOSVersionInfoSize must
		/// hold the struct size before the call, and szCSDVersion is an inline 128-character
		/// buffer.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct OSVERSIONINFOEX
		{
			public int dwOSVersionInfoSize;
			public int dwMajorVersion;
			public int dwMinorVersion;
			public int dwBuildNumber;
			public int dwPlatformId;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string szCSDVersion;
			public short wServicePackMajor;
			public short wServicePackMinor;
			public short wSuiteMask;
			public byte wProductType;
			public byte wReserved;
		}

		/// <summary>
		/// Major and minor numbers come from Environment.OSVersion, while the service-pack text and
		/// product type come from GetVersionEx; combinations not listed, such as major 10, leave
		/// the cache null, give Unknown and are looked up again on each access.
		/// </summary>
		public static ReadableOSVersion OsVersion
		{
			get
			{
				if (!osVersion.HasValue)
				{
					try
					{
						OperatingSystem os = Environment.OSVersion;

						var osVersionInfo = new OSVERSIONINFOEX
						{
							dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX))
						};

						// If GetVersionEx fails, nothing is assigned and the result is Unknown.
						if (GetVersionEx(ref osVersionInfo))
						{ // if we found the OS version info

							// get major & minor version numbers
							int majorVersion = os.Version.Major;
							int minorVersion = os.Version.Minor;

							switch (os.Platform)
							{
								case PlatformID.Win32Windows: // Win32 on Windows (95/98/ME)
									if (majorVersion != 4)
									{
										break;
									}
									var servicePack = osVersionInfo.szCSDVersion;
									switch (minorVersion)
									{
										case 0: // Windows 95 [RTM,2] Win95,2
											// Windows 95 (4.0) is reported as OSR2 only when the
											// CSD string is exactly "B" or "C".
											if (servicePack == "C" || servicePack == "B")
											{
												osVersion = ReadableOSVersion.Windows95OSR2;
											}
											else
											{
												osVersion = ReadableOSVersion.Windows95;
											}
											break;
										case 10: // Windows 98 [RTM,SE] Win98,98SE
											if (servicePack == "A")
											{
												osVersion = ReadableOSVersion.Windows98SecondEdition;
											}
											else
											{
												osVersion = ReadableOSVersion.Windows98;
											}
											break;
										case 90: // Windows ME
											osVersion = ReadableOSVersion.WindowsMe;
											break;
									}
									break;

								case PlatformID.Win32NT: // Win32 on Windows NT
									// Product type 1 is a workstation, and 2 or 3 is a domain
									// controller or server; other values match no case and leave
									// the version unset.
									var productType = osVersionInfo.wProductType;
									switch (majorVersion)
									{
										case 3:
											osVersion = ReadableOSVersion.WindowsNT3_51;
											break;
										case 4: // Windows NT 4.0
											switch (productType)
											{
												case 1: // the operating system is workstation
													osVersion = ReadableOSVersion.WindowsNT4_0;
													break;
												case 2: // the operating system is a domain controller
												case 3: // the operating system is a server
													osVersion = ReadableOSVersion.WindowsNT4_0Server;
													break;
											}
											break;
										case 5: // XP,2000,Home Server(2003)
											switch (minorVersion)
											{
												case 0: // Windows 2000
													osVersion = ReadableOSVersion.Windows2000;
													break;
												case 1: // Windows XP
													osVersion = ReadableOSVersion.WindowsXP;
													break;
												// Version 5.2 is split by product type: workstation
												// gives XP, and server or domain controller gives
												// Server 2003.
												case 2:
													switch (productType)
													{
														case 1: // Windows XP
															osVersion = ReadableOSVersion.WindowsXP;
															break;
														case 2: // the operating system is a domain controller
														case 3: // the operating system is a server
															osVersion = ReadableOSVersion.WindowsServer2003;
															break;
													}
													break;
											}
											break;
										case 6: // Vista, 2008, WIN7
											switch (minorVersion)
											{
												case 0:
													switch (productType)
													{
														case 1: // the operating system is workstation
															osVersion = ReadableOSVersion.WindowsVista;
															break;
														case 2: // the operating system is a domain controller
														case 3: // the operating system is a server
															osVersion = ReadableOSVersion.WindowsServer2008;
															break;
													}
													break;
												case 1:
													switch (productType)
													{
														case 1: // the operating system is workstation
															osVersion = ReadableOSVersion.WindowsSeven;
															break;
														case 2: // the operating system is a domain controller
														case 3: // the operating system is a server
															osVersion = ReadableOSVersion.WindowsServer2008R2;
															break;
													}
													break;
												case 2:
													switch (productType)
													{
														case 1: // the operating system is workstation
															osVersion = ReadableOSVersion.WindowsEight;
															break;
														case 2: // the operating system is a domain controller
														case 3: // the operating system is a server
															osVersion = ReadableOSVersion.WindowsEightServer;
															break;
													}
													break;
											}
											break;
									}
									break;
							}
						}
					}
					catch { }
				}
				return osVersion ?? ReadableOSVersion.Unknown;
			}
		}

		/// <summary>
		/// Sequential layout filled by GetNativeSystemInfo or GetSystemInfo; only
		/// wProcessorArchitecture is read.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct SYSTEM_INFO
		{
			public ushort wProcessorArchitecture;
			public ushort wReserved;
			public uint dwPageSize;
			public IntPtr lpMinimumApplicationAddress;
			public IntPtr lpMaximumApplicationAddress;
			public UIntPtr dwActiveProcessorMask;
			public uint dwNumberOfProcessors;
			public uint dwProcessorType;
			public uint dwAllocationGranularity;
			public ushort wProcessorLevel;
			public ushort wProcessorRevision;
		}


#pragma warning restore CA1815
#pragma warning restore IDE1002

		[DllImport("kernel32.dll")]
		internal static extern void GetNativeSystemInfo(ref SYSTEM_INFO lpSystemInfo);

		[DllImport("kernel32.dll")]
		internal static extern void GetSystemInfo(ref SYSTEM_INFO lpSystemInfo);

		/// <summary>
		/// Maps the processor architecture to Platform once and caches it; an unmatched
		/// architecture is stored as Unknown, while an exception leaves the cache null.
		/// </summary>
		public static Platform OsPlatform
		{
			get
			{
				if (!osPlatform.HasValue)
				{
					try
					{
						SYSTEM_INFO sysInfo = new();
						// GetNativeSystemInfo gives the real architecture even to a 32-bit process
						// on 64-bit Windows; the check depends on the ordering of the
						// ReadableOSVersion values.
						if (OsVersion >= ReadableOSVersion.WindowsXP)
						{
							GetNativeSystemInfo(ref sysInfo);
						}
						else
						{
							GetSystemInfo(ref sysInfo);
						}

						switch (sysInfo.wProcessorArchitecture)
						{
							case PROCESSOR_ARCHITECTURE_INTEL:
								osPlatform = Platform.X86;
								break;
							case PROCESSOR_ARCHITECTURE_IA64:
							case PROCESSOR_ARCHITECTURE_AMD64:
								osPlatform = Platform.X64;
								break;
							default:
								osPlatform = Platform.Unknown;
								break;
						}
					}
					catch { }
				}
				return osPlatform ?? Platform.Unknown;
			}
		}

		#endregion OSVersion

		#region VirtualMachine / SystemVirtualizationType / IsOnVirtualMachine

		/// <summary>
		/// Classifies the host by a lower-case substring match on the manufacturer string; the
		/// branches are tested in order, so a string holding both "vmware" and "microsoft" gives
		/// VMWare.
		/// </summary>
		public static SystemVirtualizationType SystemVirtualization
		{
			get
			{
				if (!systemVirtualization.HasValue)
				{
					try
					{
						// A null manufacturer, no match or any exception all store None, so every
						// path fills the cache.
						string? manufacturer = SystemVirtualizationTypeInfo.GetManufacturer();

						if (manufacturer != null)
						{
							manufacturer = manufacturer.ToLower();
							if (manufacturer.Contains("parallels"))
							{
								systemVirtualization = SystemVirtualizationType.Parallels;
							}
							else if (manufacturer.Contains("innotek"))
							{
								systemVirtualization = SystemVirtualizationType.VirtualBox;
							}
							else if (manufacturer.Contains("vmware"))
							{
								systemVirtualization = SystemVirtualizationType.VMWare;
							}
							else if (manufacturer.Contains("microsoft"))
							{
								systemVirtualization = SystemVirtualizationType.MicrosoftVirtualPC;
							}
							else
							{
								systemVirtualization = SystemVirtualizationType.None;
							}
						}
						else
						{
							systemVirtualization = SystemVirtualizationType.None;
						}
					}
					catch
					{
						systemVirtualization = SystemVirtualizationType.None;
					}
				}
				return systemVirtualization!.Value;
			}
		}

		/// <summary>
		/// Treats any SystemVirtualizationType ordered above None as a virtual machine.
		/// </summary>
		public static bool IsOnVirtualMachine
		{
			get
			{
				return SystemVirtualization > SystemVirtualizationType.None;
			}
		}

		#endregion VirtualMachine / SystemVirtualizationType / IsOnVirtualMachine

		/// <summary>
		/// Returns the Manufacturer of the first Win32_BIOS row whose value can be read; rows that
		/// throw are skipped. The search itself is outside the try, so its exceptions reach the
		/// caller.
		/// </summary>
		public static string? GetBIOSVendor()
		{
			foreach (ManagementObject mo in new ManagementObjectSearcher(cstrScope, "SELECT * FROM Win32_BIOS").Get())
			{
				try
				{
					return mo[@"Manufacturer"].ToString();
				}
				catch { }
			}

			return null;
		}

		/// <summary>
		/// Model column of the first Win32_ComputerSystem row, or null when there is no row or the
		/// read throws.
		/// </summary>
		public static string? GetSystemModel()
		{
			try
			{
				foreach (ManagementObject mo in new ManagementObjectSearcher(cstrScope, cstrLoggenInUser).Get())
				{
					return mo[@"Model"].ToString();
				}

			}
			catch { }

			return null;
		}

		/// <summary>
		/// Finds the drive whose name starts with the system drive letter (for example "C:\" for
		/// "C") and returns the requested figure; used space is TotalSize minus TotalFreeSpace.
		/// </summary>
		public static long GetSystemDiskInfo(SystemDiskInfoType diskInfoType)
		{
			var d = DriveInfo.GetDrives();
			string driveLetter;
			char drive = Environment.GetFolderPath(Environment.SpecialFolder.System)[0];
			driveLetter = drive.ToString();
			foreach (var di in d)
			{
				if (di.Name.ToUpper().StartsWith(driveLetter))
				{
					switch (diskInfoType)
					{
						case SystemDiskInfoType.TotalSize:
							return di.TotalSize;
						case SystemDiskInfoType.TotalFreeSpace:
							return di.TotalFreeSpace;
						case SystemDiskInfoType.TotalUsedSpace:
							return (di.TotalSize - di.TotalFreeSpace);
					}
				}
			}
			// No drive matched, or the requested type has no case above.
			return 0;
		}
		#endregion
	}

}
