/*
 * Builds named-pipe addresses for the program's WCF services out of four parts: a fixed base, a
 * user part, a service path and a suffix. GetDefaultWcfUri picks the service path for each
 * WCFServiceName and chooses the user part: either the application name or the NT service account.
 * It leaves the suffix to the caller, who can derive one from an id with GetSuffixFromId. The
 * address properties join the current parts on every read, so changing a part changes all
 * addresses read afterwards.
 */
using System;
using System.Security.Principal;
using Common.Extensions;

namespace Common.Wcf
{
    public class WCFUri
    {
        /// <summary>
        /// Each service path constant below already starts and ends with this delimiter, and the
        /// address properties add it again around the service path, so the joined addresses contain
        /// doubled slashes there.
        /// </summary>
        public const string delimiter = "/";
        public const string BaseUriPart = @"net.pipe://ZenmeLio/CleanMyPC/";
        public const string EndpointAddr = "wcfEndPoint";
        public const string NullSuffix = "static";

        /// <summary>
        /// Static and settable, read once from SystemIdleCounter.ApplicationName when the class is
        /// initialized; reassigning it changes the user part of every WCFUri created later by
        /// GetDefaultWcfUri.
        /// </summary>
        public static string AppUserName = SystemIdleCounter.ApplicationName;
        /// <summary>
        /// The forward slash in this account name makes it two path segments once joined into the
        /// address.
        /// </summary>
        public static string NTServiceUserName = "NT AUTHORITY/LOCAL SERVICE";
        public static string SingleInstanceServiceAddr = @"/SingleInstanceService" + delimiter;
        public static string SingleInstanceDAServiceAddr = @"/SingleInstanceDAService" + delimiter;
        public static string CmpDataFilesServiceAddr = @"/CmpDataFilesService" + delimiter;
        public static string LoggingServiceAddr = @"/LoggingService" + delimiter;
        public static string TrashMonitorNTServiceAddr = @"/TrashMonitorNTService" + delimiter;
        public static string TrashMonitorAppServiceAddr = @"/TrashMonitorAppService" + delimiter;
        public static string UsbMonitorNTServiceAddr = @"/UsbMonitorNTService" + delimiter;
        public static string UsbMonitorAppServiceAddr = @"/UsbMonitorAppService" + delimiter;
        public static string SecureEraseNTServiceAddr = @"/SecureEraseNTService" + delimiter;
        public static string SecureEraseAppServiceAddr = @"/SecureEraseAppService" + delimiter;
        public static string SecureEraseStarterServiceAddr = @"/SecureEraseStarterService" + delimiter;
        public static string ActivationNTServiceAddr = @"/ActivationNTService" + delimiter;
        public static string MouseHotZoneServiceAddr = @"/MouseHotZoneService" + delimiter;
        public static string HotKeyServiceAddr = @"/HotKeyService" + delimiter;
        /// <summary>
        /// Not used by any member of this class; it is a ready-made client id string.
        /// </summary>
        public static string SecureEraseNTServiceDropAgentClientId = @"SecureEraseNTService/DropAgent";
        #region Uri Parts
        public string UserName { get; set; }
        /// <summary>
        /// A null suffix is written into every address as NullSuffix, so a null and an explicit
        /// "static" give the same address.
        /// </summary>
        public string Suffix { get; set; }
        public string ServiceAddr { get; set; }


        public string FullAddress
        {
            get
            {
                // Example: UserName "NT AUTHORITY/LOCAL SERVICE", ServiceAddr "/LoggingService/"
                // and a null Suffix give BaseUriPart + "NT AUTHORITY/LOCAL
                // SERVICE//LoggingService//static/wcfEndPoint".
                return string.Join("", BaseUriPart, UserName, delimiter, ServiceAddr, delimiter, Suffix ?? NullSuffix, delimiter, EndpointAddr);
            }
        }
        /// <summary>
        /// Same parts as FullAddress without the trailing endpoint name, so the result ends with
        /// the delimiter and FullAddress is this string plus EndpointAddr.
        /// </summary>
        public string FullParrentAddress
        {
            get
            {
                return string.Join("", BaseUriPart, UserName, delimiter, ServiceAddr, delimiter, Suffix ?? NullSuffix, delimiter);
            }
        }
        /// <summary>
        /// FullAddress without BaseUriPart, for use where the pipe base address is supplied
        /// separately.
        /// </summary>
        public string RelativeAddress
        {
            get
            {
                return string.Join("", UserName, delimiter, ServiceAddr, delimiter, Suffix ?? NullSuffix, delimiter, EndpointAddr);
            }
        }
        /// <summary>
        /// RelativeAddress without the endpoint name, ending with the delimiter.
        /// </summary>
        public string RelativeParentAddress
        {
            get
            {
                return string.Join("", UserName, delimiter, ServiceAddr, delimiter, Suffix ?? NullSuffix, delimiter);
            }
        }
        #endregion

        /// <summary>
        /// Returns a new instance on every call, so callers may change its parts without affecting
        /// other callers. Enum values without a case fall to default and yield null, which callers
        /// must check before reading an address.
        /// </summary>
        public static WCFUri GetDefaultWcfUri(WCFServiceName serviceName, string suffix = null)
        {
            switch (serviceName)
            {
                case WCFServiceName.SingleInstance:
                    return new WCFUri()
                    {
                        ServiceAddr = SingleInstanceServiceAddr,
                        UserName = AppUserName,
                        Suffix = suffix
                    };
                case WCFServiceName.SingleInstanceDA:
                    return new WCFUri()
                    {
                        ServiceAddr = SingleInstanceDAServiceAddr,
                        UserName = AppUserName,
                        Suffix = suffix
                    };
                // This case and the others that use NTServiceUserName put the service account in
                // the user part; the cases using AppUserName put the application name there
                // instead.
                case WCFServiceName.CmpDataFiles:
                    return new WCFUri()
                    {
                        ServiceAddr = CmpDataFilesServiceAddr,
                        UserName = NTServiceUserName,
                        Suffix = suffix
                    };
                case WCFServiceName.Logging:
                    return new WCFUri()
                    {
                        ServiceAddr = LoggingServiceAddr,
                        UserName = NTServiceUserName,
                        Suffix = suffix
                    };
                case WCFServiceName.TrashMonitorNT:
                    return new WCFUri()
                    {
                        ServiceAddr = TrashMonitorNTServiceAddr,
                        UserName = NTServiceUserName,
                        Suffix = suffix
                    };

                case WCFServiceName.TrashMonitorApp:
                    return new WCFUri()
                    {
                        ServiceAddr = TrashMonitorAppServiceAddr,
                        UserName = NTServiceUserName,
                        Suffix = suffix
                    };
                case WCFServiceName.UsbMonitorNT:
                    return new WCFUri()
                    {
                        ServiceAddr = UsbMonitorNTServiceAddr,
                        UserName = NTServiceUserName,
                        Suffix = suffix
                    };
                case WCFServiceName.UsbMonitorApp:
                    return new WCFUri()
                    {
                        ServiceAddr = UsbMonitorAppServiceAddr,
                        UserName = NTServiceUserName,
                        Suffix = suffix
                    };
                case WCFServiceName.SecureEraseNT:
                    return new WCFUri()
                    {
                        ServiceAddr = SecureEraseNTServiceAddr,
                        UserName = AppUserName,
                        Suffix = suffix
                    };
                case WCFServiceName.SecureEraseApp:
                    return new WCFUri()
                    {
                        ServiceAddr = SecureEraseAppServiceAddr,
                        UserName = AppUserName,
                        Suffix = suffix
                    };
                case WCFServiceName.SecureEraseStarter:
                    return new WCFUri()
                    {
                        ServiceAddr = SecureEraseStarterServiceAddr,
                        UserName = NTServiceUserName,
                        Suffix = suffix
                    };
                case WCFServiceName.ActivationNT:
                    return new WCFUri()
                    {
                        ServiceAddr = ActivationNTServiceAddr,
                        UserName = NTServiceUserName,
                        Suffix = suffix
                    };
                case WCFServiceName.MouseHotZone:
                    return new WCFUri()
                    {
                        ServiceAddr = MouseHotZoneServiceAddr,
                        UserName = AppUserName,
                        Suffix = suffix
                    };
                case WCFServiceName.HotKey:
                    return new WCFUri()
                    {
                        ServiceAddr = HotKeyServiceAddr,
                        UserName = AppUserName,
                        Suffix = suffix
                    };
                default:
                    return null;
            }
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of id with SHA-512 and turns the hash into text with the ToHex
        /// extension. The same id always gives the same suffix, so separate processes that share an
        /// id arrive at the same address. A null id throws from GetBytes before any hashing.
        /// </summary>
        public static string GetSuffixFromId(string id)
        {
            return System.Security.Cryptography.SHA512.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(id)).ToHex(false);
        }
    }
}
