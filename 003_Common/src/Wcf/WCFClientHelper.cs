/*
 * Opens WCF client proxies to services hosted by one Windows service process and, for several
 * kinds, starts or installs that Windows service when the first connection fails. Each proxy kind
 * has a WithoutChecks method that takes a binding and an address from
 * WCFClientParameters.GetDefaultClientParameters, opens the proxy and turns any exception into
 * null. The public factories wrap these in one of two ways: a short retry count, or a locked
 * recovery sequence. That sequence tries once, reads the service status, then starts the service
 * or runs its exe with /install and polls the endpoint. Every non-null client they return is
 * already opened, and failures they catch come back as null rather than as exceptions.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.Threading;

namespace Common.Wcf
{
    /// <summary>
    /// Holds only static members. The shared state is the lock objects and the process-wide
    /// ServicePointManager.DefaultConnectionLimit, which the recovery paths set before each start.
    /// </summary>
    public class WCFClientHelper
    {
        /// <summary>
        /// The Windows service that hosts the background services, and the name of its exe.
        /// </summary>
        public const string LoggingWindowsServiceName = "CleanMyPCService";

        /// <summary>
        /// Serializes CreateCmpDataFileServiceClient calls within this process, so two threads
        /// cannot start or install the Windows service at the same time through this factory. The
        /// other client kinds use their own lock objects, so their recovery sequences can run
        /// alongside this one against the same service name.
        /// </summary>
        private static object cmpDataFilesServiceStartingAndCreationLockObj = new object();
        /// <summary>
        /// Returns an opened data-files client or null. The Windows service is only touched when
        /// the first quick connect fails. Example: the service is stopped, so the first attempt
        /// gives null and Status reads Stopped. Start is then called, Running is reached within 30
        /// seconds and the second attempt's client is returned. If Status reads Running, nothing
        /// more is tried and the method returns null. If reading Status throws, the outer catch
        /// takes the install path.
        /// </summary>
        public static Common.CmpDataFilesServiceReference.CmpDataFilesServiceClient CreateCmpDataFileServiceClient()
        {
            lock (cmpDataFilesServiceStartingAndCreationLockObj)
            {

                Common.CmpDataFilesServiceReference.CmpDataFilesServiceClient wcfDataFileService = null;

                // This is the fast path. When the endpoint already answers, no ServiceController
                // is created and the lock is held for just one Open.
                wcfDataFileService = CreateCmpDataFilesServiceClientWithoutChecks();
                if (wcfDataFileService != null)
                {
                    return wcfDataFileService;
                }

                try
                {
                    // The ServiceController constructor does not look the service up. The lookup
                    // happens when Status is read, which throws InvalidOperationException if no
                    // service of that name exists. That exception reaches the outer catch below
                    // and drives the install path.
                    System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController(LoggingWindowsServiceName);
                    // A service that is already Running skips this block and ends at the final
                    // return null. A running host whose endpoint refuses the connection therefore
                    // yields null with no retry here.
                    if (sc.Status != System.ServiceProcess.ServiceControllerStatus.Running)
                    {
                        try
                        {
                            // This static setting applies process-wide and limits concurrent
                            // connections per HTTP endpoint for ServicePoint objects created
                            // afterwards. It is assigned again before every start attempt in this
                            // class.
                            ServicePointManager.DefaultConnectionLimit = 64;
                            sc.Start();
                            // If Running is not reached in 30 seconds, WaitForStatus throws
                            // System.ServiceProcess.TimeoutException. That, or any failure from
                            // Start, is caught by the inner catch and becomes null instead of
                            // falling into the install path.
                            sc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                            // Only one attempt is made right after Running. If the host has not
                            // opened its endpoint yet, this returns null; only the install path
                            // below polls.
                            return CreateCmpDataFilesServiceClientWithoutChecks();
                        }
                        catch (Exception ex)
                        {
                            // Returning from the inner catch keeps start and timeout errors out of
                            // the outer catch, so a failed start never leads to running the exe
                            // with /install.
                            return null;
                        }
                    }
                }
                catch
                {
                    //hataların çıkmaması için eğer servis bulunamazsa ilgili servisi install etmemiz lazım.
                    string processPath = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
                    // The service exe is expected beside the current process's main module.
                    // Example: for a process started from <dir>\app.exe, the path is <dir>\
                    // followed by LoggingWindowsServiceName and ".exe".
                    string wfcPath = processPath + Path.DirectorySeparatorChar + LoggingWindowsServiceName + ".exe";
                    // Without that file, nothing is installed and the method returns null.
                    if (System.IO.File.Exists(wfcPath))
                    {
                        // The exe is run with the /install switch; the 30000 ms limit bounds how
                        // long the install may take.
                        if (Common.Shell.ProcessHelper.Exec("\"" + wfcPath + "\" /install", 30000))
                        {
                            // The service is looked up again after the install. The earlier
                            // controller belonged to the try block and its Status read had failed.
                            try
                            {
                                System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController(LoggingWindowsServiceName);
                                // The install may leave the service stopped or already running, so
                                // each case gets its own branch.
                                if (sc.Status != System.ServiceProcess.ServiceControllerStatus.Running)
                                {
                                    try
                                    {
                                        ServicePointManager.DefaultConnectionLimit = 64;
                                        sc.Start();

                                        sc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));

                                        // The endpoint is polled up to 10 times, each try after a
                                        // 500 ms sleep, so about 5 seconds on top of the 30 second
                                        // wait. The loop stops at the first non-null client.
                                        // Example: if the endpoint opens after 1.2 seconds, the
                                        // tries at 0.5 and 1.0 seconds fail and the third, at 1.5
                                        // seconds, returns the client.
                                        Common.CmpDataFilesServiceReference.CmpDataFilesServiceClient result = null;
                                        for (int i = 0; i < 10 && result == null; i++)
                                        {
                                            try
                                            {
                                                Thread.Sleep(500);
                                                result = CreateCmpDataFilesServiceClientWithoutChecks();
                                            }
                                            catch
                                            {
                                                Debug.WriteLine("CMP Veri dosyaları servising açılışı bekleniyor...");
                                            }
                                        }
                                        // After ten failed tries, one more immediate try is made,
                                        // and its result is returned even if it is null.
                                        return result != null ? result : CreateCmpDataFilesServiceClientWithoutChecks();
                                    }
                                    catch
                                    {
                                        return null;
                                    }

                                }
                                else
                                {
                                    try
                                    {
                                        // Sends custom control code 140 to the already running
                                        // service before polling. A service that rejects the
                                        // command makes ExecuteCommand throw, and the catch below
                                        // turns that into null.
                                        sc.ExecuteCommand(140);
                                        Common.CmpDataFilesServiceReference.CmpDataFilesServiceClient result = null;
                                        for (int i = 0; i < 10 && result == null; i++)
                                        {
                                            try
                                            {
                                                Thread.Sleep(500);
                                                result = CreateCmpDataFilesServiceClientWithoutChecks();
                                            }
                                            catch
                                            {
                                                Debug.WriteLine("CMP Veri dosyaları servising açılışı bekleniyor...");
                                            }
                                        }
                                        // This is the same last immediate try as in the stopped
                                        // branch.
                                        return result != null ? result : CreateCmpDataFilesServiceClientWithoutChecks();
                                    }
                                    catch
                                    {
                                        return null;
                                    }

                                }
                            }
                            catch
                            {
                                // Catches a failed second lookup, for example when Exec reported
                                // success but the service still cannot be read.
                                return null;
                            }

                        }
                        else
                        {
                            // When Exec returns false, no further lookup is made.
                            return null;

                        }

                    }
                    else
                    {
                        return null;

                    }

                }
                // Reached only when the first Status read returned Running.
                return null;

            }
        }


        /// <summary>
        /// Builds the proxy from the binding and address that GetDefaultClientParameters gives for
        /// CmpDataFiles with no second argument, then opens it. This means a returned client has
        /// already connected. Any exception, whether from the parameter lookup, construction or
        /// Open, becomes null. It is public, so callers can connect without the lock or service
        /// recovery.
        /// </summary>
        public static Common.CmpDataFilesServiceReference.CmpDataFilesServiceClient CreateCmpDataFilesServiceClientWithoutChecks()
        {
            try
            {
                WCFClientParameters wcfClientParameters = WCFClientParameters.GetDefaultClientParameters(Common.Wcf.WCFServiceName.CmpDataFiles, null);
                Common.CmpDataFilesServiceReference.CmpDataFilesServiceClient wcfDataFileService = new Common.CmpDataFilesServiceReference.CmpDataFilesServiceClient(wcfClientParameters.ClientBinding, wcfClientParameters.ServiceAddress);
                wcfDataFileService.Open();
                return wcfDataFileService;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Connects once, with no lock, retry or service start. The process id is passed as text in
        /// the second argument to GetDefaultClientParameters, whose result supplies the binding and
        /// address. Returns an opened client or null.
        /// </summary>
        public static Common.SingleInstanceServiceReference.SingleInstanceServiceClient CreateSingleInstanceServiceClient(int pId)
        {
            try
            {
                WCFClientParameters wcfClientParameters = WCFClientParameters.GetDefaultClientParameters(Common.Wcf.WCFServiceName.SingleInstance, pId.ToString());
                Common.SingleInstanceServiceReference.SingleInstanceServiceClient wfcSingleInstanceService = new Common.SingleInstanceServiceReference.SingleInstanceServiceClient(wcfClientParameters.ClientBinding, wcfClientParameters.ServiceAddress);
                wfcSingleInstanceService.Open();
                return wfcSingleInstanceService;

            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Follows the same single-attempt pattern as CreateSingleInstanceServiceClient, using the
        /// SingleInstanceDA service name and the same process id argument.
        /// </summary>
        public static Common.SingleInstanceDAServiceReference.SingleInstanceDAServiceClient CreateSingleInstanceDAServiceClient(int pId)
        {
            try
            {
                WCFClientParameters wcfClientParameters = WCFClientParameters.GetDefaultClientParameters(Common.Wcf.WCFServiceName.SingleInstanceDA, pId.ToString());
                Common.SingleInstanceDAServiceReference.SingleInstanceDAServiceClient wfcSingleInstanceService = new Common.SingleInstanceDAServiceReference.SingleInstanceDAServiceClient(wcfClientParameters.ClientBinding, wcfClientParameters.ServiceAddress);
                wfcSingleInstanceService.Open();
                return wfcSingleInstanceService;

            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Lock for the logging factory only, so logging recovery can overlap with recovery of the
        /// other client kinds even though they all target the service named by
        /// LoggingWindowsServiceName.
        /// </summary>
        private static object loggingServiceStartingAndCreationLockObj = new object();
        /// <summary>
        /// Follows the same sequence as CreateCmpDataFileServiceClient, using the logging endpoint
        /// and custom command 141. Example: the service is running but the logging endpoint
        /// refuses, so the first attempt is null, Status reads Running and the method returns null
        /// without retrying.
        /// </summary>
        public static Common.LoggingServiceReference.LoggingServiceClient CreateLoggingServiceClient()
        {
            lock (loggingServiceStartingAndCreationLockObj)
            {

                Common.LoggingServiceReference.LoggingServiceClient wcfDataFileService = null;

                // A successful first attempt returns at once, with no service lookup.
                wcfDataFileService = CreateLoggingServiceClientWithoutChecks();
                if (wcfDataFileService != null)
                {
                    return wcfDataFileService;
                }

                try
                {
                    System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController(LoggingWindowsServiceName);
                    if (sc.Status != System.ServiceProcess.ServiceControllerStatus.Running)
                    {
                        try
                        {
                            ServicePointManager.DefaultConnectionLimit = 64;
                            sc.Start();
                            // A timeout or start failure here returns null from the inner catch
                            // rather than reaching the install path.
                            sc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                            return CreateLoggingServiceClientWithoutChecks();
                        }
                        catch (Exception ex)
                        {
                            return null;
                        }

                    }
                }
                catch
                {
                    //hataların çıkmaması için eğer servis bulunamazsa ilgili servisi install etmemiz lazım.
                    string processPath = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
                    // This builds the same exe path as the data-file factory, so both factories
                    // may install the same service.
                    string wfcPath = processPath + Path.DirectorySeparatorChar + LoggingWindowsServiceName + ".exe";
                    if (System.IO.File.Exists(wfcPath))
                    {
                        // The /install run gets a 30000 ms limit. A false result stops the
                        // sequence with null.
                        if (Common.Shell.ProcessHelper.Exec("\"" + wfcPath + "\" /install", 30000))
                        {
                            try
                            {
                                System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController(LoggingWindowsServiceName);
                                if (sc.Status != System.ServiceProcess.ServiceControllerStatus.Running)
                                {
                                    try
                                    {
                                        ServicePointManager.DefaultConnectionLimit = 64;
                                        sc.Start();
                                        // When the installed service is not Running, it is started
                                        // and given up to 30 seconds before polling.
                                        sc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));

                                        // Polls with ten 500 ms waits, as in the data-file install
                                        // path.
                                        Common.LoggingServiceReference.LoggingServiceClient result = null;
                                        for (int i = 0; i < 10 && result == null; i++)
                                        {
                                            try
                                            {
                                                Thread.Sleep(500);
                                                result = CreateLoggingServiceClientWithoutChecks();
                                            }
                                            catch
                                            {
                                                Debug.WriteLine("Logging servising açılışı bekleniyor...");
                                            }
                                        }
                                        return result != null ? result : CreateLoggingServiceClientWithoutChecks();
                                    }
                                    catch
                                    {
                                        return null;
                                    }

                                }
                                else
                                {
                                    try
                                    {
                                        // Sends custom control code 141 to the running service
                                        // before polling the logging endpoint.
                                        sc.ExecuteCommand(141);
                                        Common.LoggingServiceReference.LoggingServiceClient result = null;
                                        for (int i = 0; i < 10 && result == null; i++)
                                        {
                                            try
                                            {
                                                Thread.Sleep(500);
                                                result = CreateLoggingServiceClientWithoutChecks();

                                            }
                                            catch
                                            {
                                                Debug.WriteLine("Logging servising açılışı bekleniyor...");
                                            }
                                        }
                                        // After the ten tries, one more immediate try is made; its
                                        // result may still be null.
                                        return result != null ? result : CreateLoggingServiceClientWithoutChecks();

                                    }
                                    catch
                                    {
                                        return null;

                                    }
                                }
                            }
                            catch
                            {
                                return null;
                            }

                        }
                        else
                        {
                            return null;

                        }

                    }
                    else
                    {
                        return null;

                    }

                }
                // Reached only when the first Status read returned Running.
                return null;

            }
        }
        /// <summary>
        /// Single attempt with the Logging service name and no second argument. Every exception,
        /// including one from Open, becomes null.
        /// </summary>
        public static Common.LoggingServiceReference.LoggingServiceClient CreateLoggingServiceClientWithoutChecks()
        {
            try
            {

                Common.Wcf.WCFClientParameters wcfClientParameters = WCFClientParameters.GetDefaultClientParameters(Common.Wcf.WCFServiceName.Logging, null);
                Common.LoggingServiceReference.LoggingServiceClient wcfDataFileService = new Common.LoggingServiceReference.LoggingServiceClient(wcfClientParameters.ClientBinding, wcfClientParameters.ServiceAddress);
                wcfDataFileService.Open();
                return wcfDataFileService;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Lock for the trash monitor factory only.
        /// </summary>
        private static object trashMonitorServiceStartingAndCreationLockObj = new object();
        /// <summary>
        /// Follows the data-file recovery sequence, using custom command 142. The same
        /// callbackImplementation is passed to every attempt, and each attempt wraps it in a new
        /// InstanceContext.
        /// </summary>
        public static Common.TrashMonitorNTServiceReference.TrashMonitorNTServiceClient CreateTrashMonitorNTServiceClient(object callbackImplementation)
        {
            lock (trashMonitorServiceStartingAndCreationLockObj)
            {

                Common.TrashMonitorNTServiceReference.TrashMonitorNTServiceClient wcfDataFileService = null;

                // The fast path uses the same callback object that any later attempts will
                // receive.
                wcfDataFileService = CreateTrashMonitorNTServiceClientWithoutChecks(callbackImplementation);
                if (wcfDataFileService != null)
                {
                    return wcfDataFileService;
                }

                try
                {
                    System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController(LoggingWindowsServiceName);
                    if (sc.Status != System.ServiceProcess.ServiceControllerStatus.Running)
                    {
                        try
                        {
                            ServicePointManager.DefaultConnectionLimit = 64;
                            sc.Start();
                            sc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                            // Makes a single attempt right after the service reaches Running.
                            return CreateTrashMonitorNTServiceClientWithoutChecks(callbackImplementation);
                        }
                        catch (Exception ex)
                        {
                            return null;
                        }

                    }
                }
                catch
                {
                    //hataların çıkmaması için eğer servis bulunamazsa ilgili servisi install etmemiz lazım.
                    string processPath = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
                    // The exe is expected beside the current process's main module, as in the
                    // other install paths.
                    string wfcPath = processPath + Path.DirectorySeparatorChar + LoggingWindowsServiceName + ".exe";
                    if (System.IO.File.Exists(wfcPath))
                    {
                        if (Common.Shell.ProcessHelper.Exec("\"" + wfcPath + "\" /install", 30000))
                        {
                            try
                            {
                                System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController(LoggingWindowsServiceName);
                                if (sc.Status != System.ServiceProcess.ServiceControllerStatus.Running)
                                {
                                    try
                                    {
                                        ServicePointManager.DefaultConnectionLimit = 64;
                                        sc.Start();
                                        sc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                                        // Polls up to ten times with a 500 ms sleep before each
                                        // try.
                                        Common.TrashMonitorNTServiceReference.TrashMonitorNTServiceClient result = null;
                                        for (int i = 0; i < 10 && result == null; i++)
                                        {
                                            try
                                            {
                                                Thread.Sleep(500);
                                                result = CreateTrashMonitorNTServiceClientWithoutChecks(callbackImplementation);

                                            }
                                            catch
                                            {
                                                Debug.WriteLine("TrashMonitor servising açılışı bekleniyor...");
                                            }
                                        }
                                        // Makes a last immediate attempt when polling found
                                        // nothing.
                                        return result != null ? result : CreateTrashMonitorNTServiceClientWithoutChecks(callbackImplementation);

                                    }
                                    catch
                                    {
                                        return null;
                                    }

                                }
                                else
                                {
                                    try
                                    {
                                        // Sends custom control code 142 to the running service,
                                        // then polls.
                                        sc.ExecuteCommand(142);
                                        Common.TrashMonitorNTServiceReference.TrashMonitorNTServiceClient result = null;
                                        for (int i = 0; i < 10 && result == null; i++)
                                        {
                                            try
                                            {
                                                Thread.Sleep(500);
                                                result = CreateTrashMonitorNTServiceClientWithoutChecks(callbackImplementation);

                                            }
                                            catch
                                            {
                                                Debug.WriteLine("TrashMonitor servising açılışı bekleniyor...");
                                            }
                                        }
                                        return result != null ? result : CreateTrashMonitorNTServiceClientWithoutChecks(callbackImplementation);
                                    }
                                    catch
                                    {
                                        return null;

                                    }
                                }
                            }
                            catch
                            {
                                return null;
                            }

                        }
                        else
                        {
                            return null;

                        }

                    }
                    else
                    {
                        return null;

                    }

                }
                // Reached only when the first Status read returned Running.
                return null;

            }
        }
        /// <summary>
        /// Duplex client: callbackImplementation is wrapped in a new InstanceContext so the service
        /// can call methods on that object over this channel. Returns the opened client, or null on
        /// any exception.
        /// </summary>
        public static Common.TrashMonitorNTServiceReference.TrashMonitorNTServiceClient CreateTrashMonitorNTServiceClientWithoutChecks(object callbackImplementation)
        {
            try
            {
                Common.Wcf.WCFClientParameters wcfClientParameters = WCFClientParameters.GetDefaultClientParameters(Common.Wcf.WCFServiceName.TrashMonitorNT, null);
                Common.TrashMonitorNTServiceReference.TrashMonitorNTServiceClient wfcTrashMonitorNTService = new Common.TrashMonitorNTServiceReference.TrashMonitorNTServiceClient(new System.ServiceModel.InstanceContext(callbackImplementation), wcfClientParameters.ClientBinding, wcfClientParameters.ServiceAddress);
                wfcTrashMonitorNTService.Open();
                return wfcTrashMonitorNTService;
            }
            catch
            {
                return null;
            }

        }
        /// <summary>
        /// Connects once to the TrashMonitorApp endpoint with the request-reply constructor, which
        /// takes no InstanceContext. There is no lock, retry or service start.
        /// </summary>
        public static Common.TrashMonitorAppServiceReference.TrashMonitorAppServiceClient CreateTrashMonitorAppServiceClient()
        {
            try
            {
                Common.Wcf.WCFClientParameters wcfClientParameters = WCFClientParameters.GetDefaultClientParameters(Common.Wcf.WCFServiceName.TrashMonitorApp, null);
                Common.TrashMonitorAppServiceReference.TrashMonitorAppServiceClient wfcTrashMonitorAppService = new Common.TrashMonitorAppServiceReference.TrashMonitorAppServiceClient(wcfClientParameters.ClientBinding, wcfClientParameters.ServiceAddress);
                wfcTrashMonitorAppService.Open();
                return wfcTrashMonitorAppService;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Makes up to four attempts, with i running from 0 to 3 inclusive, back to back with no
        /// delay and no service start. Example: a null pnpId makes EscapeDataString throw on each
        /// try, so all four give null and the method returns null.
        /// </summary>
        public static Common.UsbMonitorNTServiceReference.UsbMonitorNTServiceClient CreateUsbMonitorNTServiceClient(object callbackImplementation, string pnpId)
        {
            for (int i = 0; i <= 3; i++)
            {
                var result = CreateUsbMonitorNTServiceClientWithoutChecks(callbackImplementation, pnpId);
                if (result != null)
                    return result;
            }
            return null;
        }
        public static Common.UsbMonitorNTServiceReference.UsbMonitorNTServiceClient CreateUsbMonitorNTServiceClientWithoutChecks(object callbackImplementation, string pnpId)
        {
            try
            {
                // Percent-encodes the device id before it is passed as the second argument.
                // Example: USB\VID_1&PID_2\X becomes USB%5CVID_1%26PID_2%5CX, because the
                // backslash becomes %5C and the ampersand becomes %26.
                string _pnpId = Uri.EscapeDataString(pnpId);
                Common.Wcf.WCFClientParameters wcfClientParameters = WCFClientParameters.GetDefaultClientParameters(Common.Wcf.WCFServiceName.UsbMonitorNT, _pnpId);
                // Each attempt wraps the callback object in a fresh InstanceContext for the duplex
                // channel.
                Common.UsbMonitorNTServiceReference.UsbMonitorNTServiceClient wfcUsbMonitorNTService = new Common.UsbMonitorNTServiceReference.UsbMonitorNTServiceClient(new System.ServiceModel.InstanceContext(callbackImplementation), wcfClientParameters.ClientBinding, wcfClientParameters.ServiceAddress);
                wfcUsbMonitorNTService.Open();
                return wfcUsbMonitorNTService;
            }
            catch
            {
                return null;

            }
        }


        /// <summary>
        /// Shared by CreateSecureEraseStarterServiceClient and CreateSecureEraseNTServiceClient, so
        /// their recovery sequences exclude each other within this process.
        /// </summary>
        private static object secureEraseServiceStartingAndCreationLockObj = new object();
        /// <summary>
        /// This differs from the data-file sequence in two ways. There is no install path: if the
        /// Status read throws, the empty catch leads to null. Polling follows both a fresh start
        /// and, for a running service, custom command 143. Example: the service is stopped, Start
        /// succeeds and the endpoint answers on the second 500 ms try, and that client is returned.
        /// </summary>
        public static Common.SecureEraseStarterServiceReference.SecureEraseStarterServiceClient CreateSecureEraseStarterServiceClient()
        {
            lock (secureEraseServiceStartingAndCreationLockObj)
            {

                Common.SecureEraseStarterServiceReference.SecureEraseStarterServiceClient wcfDataFileService = null;

                // The fast path returns without reading the service status.
                wcfDataFileService = CreateSecureEraseStarterServiceClientWithoutChecks();
                if (wcfDataFileService != null)
                {
                    return wcfDataFileService;
                }

                try
                {
                    System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController(LoggingWindowsServiceName);
                    if (sc.Status != System.ServiceProcess.ServiceControllerStatus.Running)
                    {
                        try
                        {
                            ServicePointManager.DefaultConnectionLimit = 64;
                            sc.Start();
                            sc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                            // Polls after a start with ten tries 500 ms apart, unlike the
                            // data-file factory's single try.
                            Common.SecureEraseStarterServiceReference.SecureEraseStarterServiceClient result = null;
                            for (int i = 0; i < 10 && result == null; i++)
                            {
                                try
                                {
                                    Thread.Sleep(500);
                                    result = CreateSecureEraseStarterServiceClientWithoutChecks();

                                }
                                catch
                                {
                                    Debug.WriteLine("Secure erase starter servising açılışı bekleniyor...");
                                }
                            }
                            // Makes a last immediate try after polling fails.
                            return result != null ? result : CreateSecureEraseStarterServiceClientWithoutChecks();

                        }
                        catch (Exception ex)
                        {
                            // A failed start or a 30 second timeout ends here with null.
                            return null;
                        }

                    }
                    else
                    {
                        try
                        {
                            // Sends custom control code 143 to the running service before polling.
                            sc.ExecuteCommand(143);
                            Common.SecureEraseStarterServiceReference.SecureEraseStarterServiceClient result = null;
                            for (int i = 0; i < 10 && result == null; i++)
                            {
                                try
                                {
                                    Thread.Sleep(500);
                                    result = CreateSecureEraseStarterServiceClientWithoutChecks();

                                }
                                catch
                                {
                                    Debug.WriteLine("SecureEraseStarter servising açılışı bekleniyor...");
                                }
                            }
                            // Makes a last immediate try; the result may be null.
                            return result != null ? result : CreateSecureEraseStarterServiceClientWithoutChecks();

                        }
                        catch
                        {
                            return null;
                        }
                    }
                }
                catch
                {
                }
                // Reached when reading the service status throws. This factory does not install
                // the service.
                return null;

            }
        }
        /// <summary>
        /// Private, so it is reached only through the locked factory above. A single attempt with
        /// the SecureEraseStarter service name; exceptions become null.
        /// </summary>
        private static Common.SecureEraseStarterServiceReference.SecureEraseStarterServiceClient CreateSecureEraseStarterServiceClientWithoutChecks()
        {
            try
            {
                Common.Wcf.WCFClientParameters wcfClientParameters = WCFClientParameters.GetDefaultClientParameters(Common.Wcf.WCFServiceName.SecureEraseStarter, null);
                Common.SecureEraseStarterServiceReference.SecureEraseStarterServiceClient wfcUsbMonitorNTService = new Common.SecureEraseStarterServiceReference.SecureEraseStarterServiceClient(wcfClientParameters.ClientBinding, wcfClientParameters.ServiceAddress);
                wfcUsbMonitorNTService.Open();
                return wfcUsbMonitorNTService;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Shares the secure-erase lock. Recovery happens only when the service is not Running:
        /// start, wait up to 30 seconds, then poll ten times. A Running service returns null
        /// without a custom command. A failed Status read returns null from the catch. clientId is
        /// passed unchanged to every attempt.
        /// </summary>
        public static Common.SecureEraseNTServiceReference.SecureEraseNTServiceClient CreateSecureEraseNTServiceClient(object callbackImplementation, string clientId)
        {
            lock (secureEraseServiceStartingAndCreationLockObj)
            {

                Common.SecureEraseNTServiceReference.SecureEraseNTServiceClient wcfDataFileService = null;

                // On a quick success, the client is returned without reading the service status.
                wcfDataFileService = CreateSecureEraseNTServiceClientWithoutChecks(callbackImplementation, clientId);
                if (wcfDataFileService != null)
                {
                    return wcfDataFileService;
                }

                try
                {
                    System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController(LoggingWindowsServiceName);
                    if (sc.Status != System.ServiceProcess.ServiceControllerStatus.Running)
                    {
                        try
                        {
                            ServicePointManager.DefaultConnectionLimit = 64;
                            sc.Start();
                            sc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                            // Polls with ten tries 500 ms apart after the start.
                            Common.SecureEraseNTServiceReference.SecureEraseNTServiceClient result = null;
                            for (int i = 0; i < 10 && result == null; i++)
                            {
                                try
                                {
                                    Thread.Sleep(500);
                                    result = CreateSecureEraseNTServiceClientWithoutChecks(callbackImplementation, clientId);

                                }
                                catch
                                {
                                    Debug.WriteLine("Secure erase NT starter servising açılışı bekleniyor...");
                                }
                            }
                            // Makes a last immediate try, which may return null.
                            return result != null ? result : CreateSecureEraseNTServiceClientWithoutChecks(callbackImplementation, clientId);

                        }
                        catch (Exception ex)
                        {
                            return null;
                        }

                    }
                }
                catch
                {
                    // A failed Status read gives null with no install attempt.
                    return null;
                }
                // Reached when the service was already Running but the first attempt failed.
                return null;

            }
        }
        /// <summary>
        /// Duplex client whose clientId goes unescaped as the second argument to
        /// GetDefaultClientParameters, while the USB factory escapes its id. Exceptions become
        /// null.
        /// </summary>
        private static Common.SecureEraseNTServiceReference.SecureEraseNTServiceClient CreateSecureEraseNTServiceClientWithoutChecks(object callbackImplementation, string clientId)
        {
            try
            {
                Common.Wcf.WCFClientParameters wcfClientParameters = WCFClientParameters.GetDefaultClientParameters(Common.Wcf.WCFServiceName.SecureEraseNT, clientId);
                Common.SecureEraseNTServiceReference.SecureEraseNTServiceClient wfcUsbMonitorNTService = new Common.SecureEraseNTServiceReference.SecureEraseNTServiceClient(new System.ServiceModel.InstanceContext(callbackImplementation), wcfClientParameters.ClientBinding, wcfClientParameters.ServiceAddress);
                wfcUsbMonitorNTService.Open();
                return wfcUsbMonitorNTService;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Lock for the activation factory only.
        /// </summary>
        private static object activationServiceStartingAndCreationLockObj = new object();

        /// <summary>
        /// Follows the SecureEraseStarter pattern with no install path. A stopped service is
        /// started and polled; a running one gets custom command 142 and is polled. Any caught
        /// failure, including in the running branch whose catch is empty, reaches the final return
        /// null.
        /// </summary>
        public static Common.ActivationNTServiceReference.ActivationNTServiceClient CreateActivationNTServiceClient(object callbackImplementation)
        {
            lock (activationServiceStartingAndCreationLockObj)
            {

                Common.ActivationNTServiceReference.ActivationNTServiceClient wcfDataFileService = null;

                // The fast path reuses the same callback object that later attempts receive.
                wcfDataFileService = CreateActivationNTServiceClientWithoutChecks(callbackImplementation);
                if (wcfDataFileService != null)
                {
                    return wcfDataFileService;
                }

                try
                {
                    System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController(LoggingWindowsServiceName);
                    if (sc.Status != System.ServiceProcess.ServiceControllerStatus.Running)
                    {
                        try
                        {
                            ServicePointManager.DefaultConnectionLimit = 64;
                            sc.Start();
                            sc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                            // Polls up to ten times with a 500 ms sleep before each try.
                            Common.ActivationNTServiceReference.ActivationNTServiceClient result = null;
                            for (int i = 0; i < 10 && result == null; i++)
                            {
                                try
                                {
                                    Thread.Sleep(500);
                                    result = CreateActivationNTServiceClientWithoutChecks(callbackImplementation);

                                }
                                catch
                                {
                                    Debug.WriteLine("SecureEraseStarter servising açılışı bekleniyor...");
                                }
                            }
                            // Makes a last immediate try after polling fails.
                            return result != null ? result : CreateActivationNTServiceClientWithoutChecks(callbackImplementation);

                        }
                        catch (Exception ex)
                        {
                            return null;
                        }

                    }
                    else
                    {
                        try
                        {
                            // Sends custom control code 142 to the running service. If it fails,
                            // the empty catch below sends control to the final return null.
                            sc.ExecuteCommand(142);
                            Common.ActivationNTServiceReference.ActivationNTServiceClient result = null;
                            for (int i = 0; i < 10 && result == null; i++)
                            {
                                try
                                {
                                    Thread.Sleep(500);
                                    result = CreateActivationNTServiceClientWithoutChecks(callbackImplementation);

                                }
                                catch
                                {
                                    Debug.WriteLine("SecureEraseStarter servising açılışı bekleniyor...");
                                }
                            }
                            // Makes a last immediate try; the result may be null.
                            return result != null ? result : CreateActivationNTServiceClientWithoutChecks(callbackImplementation);

                        }
                        catch
                        {

                        }
                    }
                }
                catch
                {
                }
                // Reached after any caught failure in the status, start or command steps, and when
                // the Status read throws.
                return null;

            }
        }
        /// <summary>
        /// Private duplex factory for the activation endpoint; a single attempt whose exceptions
        /// become null.
        /// </summary>
        private static Common.ActivationNTServiceReference.ActivationNTServiceClient CreateActivationNTServiceClientWithoutChecks(object callbackImplementation)
        {
            try
            {
                Common.Wcf.WCFClientParameters wcfClientParameters = WCFClientParameters.GetDefaultClientParameters(Common.Wcf.WCFServiceName.ActivationNT, null);
                Common.ActivationNTServiceReference.ActivationNTServiceClient wfcUsbMonitorNTService = new Common.ActivationNTServiceReference.ActivationNTServiceClient(new System.ServiceModel.InstanceContext(callbackImplementation), wcfClientParameters.ClientBinding, wcfClientParameters.ServiceAddress);
                wfcUsbMonitorNTService.Open();
                return wfcUsbMonitorNTService;
            }
            catch
            {
                return null;
            }

        }


        /// <summary>
        /// Makes up to four back-to-back attempts with no delay and no service start, and returns
        /// null if all of them fail.
        /// </summary>
        public static Common.MouseHotZoneServiceReference.MouseHotZoneServiceClient CreateMouseHotZoneServiceClient(object callbackImplementation)
        {
            for (int i = 0; i <= 3; i++)
            {
                var result = CreateMouseHotZoneServiceClientWithoutChecks(callbackImplementation);
                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// Single duplex attempt to the MouseHotZone endpoint; any exception becomes null.
        /// </summary>
        private static Common.MouseHotZoneServiceReference.MouseHotZoneServiceClient CreateMouseHotZoneServiceClientWithoutChecks(object callbackImplementation)
        {
            try
            {
                Common.Wcf.WCFClientParameters wcfClientParameters = WCFClientParameters.GetDefaultClientParameters(Common.Wcf.WCFServiceName.MouseHotZone, null);
                Common.MouseHotZoneServiceReference.MouseHotZoneServiceClient wfcUsbMonitorNTService = new Common.MouseHotZoneServiceReference.MouseHotZoneServiceClient(new System.ServiceModel.InstanceContext(callbackImplementation), wcfClientParameters.ClientBinding, wcfClientParameters.ServiceAddress);
                wfcUsbMonitorNTService.Open();
                return wfcUsbMonitorNTService;
            }
            catch
            {
                return null;

            }
        }

        /// <summary>
        /// Makes up to four attempts with no delay in between, as the USB and mouse factories do.
        /// </summary>
        public static Common.HotKeyServiceReference.HotKeyServiceClient CreateHotKeyServiceClient(object callbackImplementation)
        {
            for (int i = 0; i <= 3; i++)
            {
                var result = CreateHotKeyServiceClientWithoutChecks(callbackImplementation);
                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// Single duplex attempt to the HotKey endpoint; any exception becomes null.
        /// </summary>
        private static Common.HotKeyServiceReference.HotKeyServiceClient CreateHotKeyServiceClientWithoutChecks(object callbackImplementation)
        {
            try
            {
                Common.Wcf.WCFClientParameters wcfClientParameters = WCFClientParameters.GetDefaultClientParameters(Common.Wcf.WCFServiceName.HotKey, null);
                Common.HotKeyServiceReference.HotKeyServiceClient wfc = new Common.HotKeyServiceReference.HotKeyServiceClient(new System.ServiceModel.InstanceContext(callbackImplementation), wcfClientParameters.ClientBinding, wcfClientParameters.ServiceAddress);
                wfc.Open();
                return wfc;
            }
            catch
            {
                return null;

            }
        }


        /// <summary>
        /// Creates a T1 through Activator with its public parameterless constructor, which for a
        /// ClientBase proxy reads its endpoint from application configuration. The instance is not
        /// opened and the method returns nothing. There is no try block here, so constructor or
        /// configuration errors reach the caller.
        /// </summary>
        public static void CreateServiceClientWithoutChecks<T1, T2>()
                where T1 : ClientBase<T2>
                where T2 : class
        {
            var result = System.Activator.CreateInstance(typeof(T1));
        }
    }
}
