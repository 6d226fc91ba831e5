/*
 * Coordinates CleanMyPc processes over WCF so that each role ID runs in one process. A starting
 * process hosts a SingleInstanceService keyed by its own process ID through StartWcfService, and
 * other processes reach it by creating a client for that process ID. The query methods walk the
 * other processes named CleanMyPc, ask each one for its ID with GetID, and act only on the
 * processes whose ID matches. InitializeAsFirstInstance combines these steps: it decides from the
 * Program flags whether this process takes the role. If it does, it starts the host; if not, it
 * forwards its command line or an activation request to the matching peer, and Cleanup later
 * closes the host if one was started.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using Common;
using Common.Helper;
using Common.SingleInstanceServiceReference;
using Common.Wcf;

namespace CleanMyPC.WCFServices.SingleInstance
{
    public class SingleInstanceHelper
    {
        /// <summary>
        /// Host parameters for this process's own service. The field is null until StartWcfService
        /// runs, and Cleanup relies on that null to skip closing.
        /// </summary>
        private static WCFHostParameters singleInstanceServiceParams;

        public static void StartWcfService()
        {
            // The host is keyed by the current process ID, which is the number peers pass to
            // CreateSingleInstanceServiceClient. For example, a process with ID 4312 is reached by
            // a peer that finds process 4312 while enumerating processes.
            singleInstanceServiceParams = WCFHostParameters.GetDefaultHostParameters
                (WCFServiceName.SingleInstance, Process.GetCurrentProcess().Id.ToString());
            // The contract and implementation types are set before Start, which builds the host
            // from them.
            singleInstanceServiceParams.ContractType = typeof(ISingleInstanceService);
            singleInstanceServiceParams.ServiceType = typeof(SingleInstanceService);
            singleInstanceServiceParams.Start();
        }
        
        /// <summary>
        /// Closes the host that StartWcfService started; does nothing when this process never
        /// started one.
        /// </summary>
        public static void Cleanup()
        {
            if (singleInstanceServiceParams != null)
            {
                singleInstanceServiceParams.Close();
            }
        }

        /// <summary>
        /// Sends the full command line to every other CleanMyPc process whose service reports
        /// additionalId. Peers with a different ID are only opened and closed, and a peer for which
        /// no client is created is skipped.
        /// </summary>
        public static void SignalFirstInstance(String[] args, string additionalId)
        {
            var processes = Process.GetProcessesByName("CleanMyPc");
            var currentProcessId = Process.GetCurrentProcess().Id;
            foreach (var process in processes)
            {
                if (process.Id != currentProcessId)
                {
                    var proxy = WCFClientHelper.CreateSingleInstanceServiceClient(process.Id);
                    if (proxy != null)
                    {
                        if (proxy.GetID() == additionalId)
                        {
                            proxy.SendArguments(args);
                        }

                        // Each proxy is closed whether or not its ID matched, so one connection is
                        // opened and released per reachable peer.
                        proxy.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Works like SignalFirstInstance but asks matching peers to bring their window forward and
        /// passes param through. The receiving ActivateWindow acts only when param is null.
        /// </summary>
        public static void ActivateFirstInstance(string additionalId, string param = null)
        {
            var processes = Process.GetProcessesByName(ProcessNames.CleanMyPc);
            var currentProcessId = Process.GetCurrentProcess().Id;
            foreach (var process in processes)
            {
                if (process.Id != currentProcessId)
                {
                    var proxy = WCFClientHelper.CreateSingleInstanceServiceClient(process.Id);
                    if (proxy != null)
                    {
                        if (proxy.GetID() == additionalId)
                        {
                            proxy.ActivateWindow(param);
                        }

                        proxy.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when another CleanMyPc process reports either the admin proxy ID or the ID
        /// this call looks for, which defaults to Program.CurrentID. A peer for which no client is
        /// created leaves clientId empty and is compared with that value.
        /// </summary>
        public static bool IsFirstInstance(string additionalId = null)
        {
            bool result = true;
            var processes = Process.GetProcessesByName(ProcessNames.CleanMyPc);            
            var currentProcessId = Process.GetCurrentProcess().Id;
            foreach (var process in processes)
            {
                if (process.Id != currentProcessId)
                {
                    var proxy = WCFClientHelper.CreateSingleInstanceServiceClient(process.Id);
                    string clientId = string.Empty;
                    if (proxy != null)
                    {
                        clientId = proxy.GetID();
                        proxy.Close();
                    }
                    // An admin peer ends the search at once, whatever the remaining processes
                    // would report.
                    if (clientId == CmpcProxyConstants.AdminProxyId)
                    {
                        return false;
                    }
                    // For example, IsFirstInstance("Trash") returns false when a peer reports
                    // "Trash", while a peer reporting any other non-admin ID is passed over.
                    string ourId = additionalId ?? Program.CurrentID;
                    if (clientId == ourId)
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Collects the flash-drive list from peers that report additionalId. When several peers
        /// match, the last one's answer wins, and the result stays null when no peer matches.
        /// </summary>
        private static string[] GetFlashDrives(string additionalId)
        {
            var processes = Process.GetProcessesByName(ProcessNames.CleanMyPc);
            var currentProcessId = Process.GetCurrentProcess().Id;
            string[] drives = null;
            foreach (var process in processes)
            {
                if (process.Id != currentProcessId)
                {
                    var proxy = WCFClientHelper.CreateSingleInstanceServiceClient(process.Id);
                    if (proxy != null)
                    {
                        if (proxy.GetID() == additionalId)
                        {
                            drives = proxy.GetFlashDrives();
                        }
                        proxy.Close();
                    }
                }
            }

            return drives;
        }

        /// <summary>
        /// Returns true as soon as any other CleanMyPc process reports the admin proxy ID;
        /// otherwise returns false after every peer has been checked.
        /// </summary>
        public static bool ExistsAdminInstance()
        {
            var result = false;
            var processes = Process.GetProcessesByName(ProcessNames.CleanMyPc);
            var currentProcessId = Process.GetCurrentProcess().Id;
            foreach (var process in processes)
            {
                if (process.Id != currentProcessId)
                {
                    var proxy = WCFClientHelper.CreateSingleInstanceServiceClient(process.Id);
                    string id = string.Empty;
                    if (proxy != null)
                    {
                        id = proxy.GetID();
                    }

                    if (id == CmpcProxyConstants.AdminProxyId)
                    {
                        return true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true as soon as another CleanMyPc process reports the ID "Trash" through GetID;
        /// otherwise returns false.
        /// </summary>
        public static bool ExistsNonAdminTrashInstance()
        {
            var result = false;
            var processes = Process.GetProcessesByName(ProcessNames.CleanMyPc);
            var currentProcessId = Process.GetCurrentProcess().Id;
            foreach (var process in processes)
            {
                if (process.Id != currentProcessId)
                {
                    var proxy = WCFClientHelper.CreateSingleInstanceServiceClient(process.Id);
                    string id = string.Empty;
                    if (proxy != null)
                    {
                        id = proxy.GetID();
                    }

                    if (id == "Trash")
                    {
                        return true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true as soon as another CleanMyPc process reports the ID "Trash" through GetID;
        /// otherwise returns false.
        /// </summary>
        public static bool ExistsNonAdminUsbInstance()
        {
            var result = false;
            var processes = Process.GetProcessesByName(ProcessNames.CleanMyPc);
            var currentProcessId = Process.GetCurrentProcess().Id;
            foreach (var process in processes)
            {
                if (process.Id != currentProcessId)
                {
                    var proxy = WCFClientHelper.CreateSingleInstanceServiceClient(process.Id);
                    string id = string.Empty;
                    if (proxy != null)
                    {
                        id = proxy.GetID();
                    }

                    if (id == "Trash")
                    {
                        return true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Decides whether this process takes the role named id and returns true when it does. For
        /// "Trash", the decision comes from the Program flags for non-admin trash and USB peers;
        /// for any other id, it comes from the admin flag.
        /// </summary>
        public static bool InitializeAsFirstInstance(string id)
        {
            Program.InternalLog(" InitializeAsFirstInstance: " + id + " at the begining FAILFAST ");
            List<string> args = new List<string>();
            // The arguments are copied to a list so that Contains can test for the flag arguments
            // below, while tempargs stays the array that is forwarded to peers.
            string[] tempargs = Environment.GetCommandLineArgs();
            foreach (string a in tempargs)
            {
                args.Add(a);
            }
            bool isFirstInstance = true;

            if (id == "Trash") // Trash works by signals, If there is a trash instance no need to activate other non admin trash instance.
                isFirstInstance = !(Program.existsNonAdminTrashInstance || Program.existsNonAdminUsbInstance);
            else
                isFirstInstance = !Program.existAdminInstance;

            // For example, with id "Trash" and a non-admin trash peer running, isFirstInstance is
            // false. A command line containing withoutConflictCheck still takes this branch and
            // resets it to true.
            if (isFirstInstance || args.Contains("withoutConflictCheck")) // If no other instance found, start as new instance
            {
                Program.InternalLog(" InitializeAsFirstInstance: " + id + " is FirstInstance FAILFAST ");
                isFirstInstance = true;
                try
                {
                    Program.InternalLog(" InitializeAsFirstInstance: " + id + " is FirstInstance Trying StartWcfService FAILFAST ");
                    // The host starts before CurrentID is set. If StartWcfService throws,
                    // CurrentID keeps its earlier value and the method still returns true.
                    SingleInstanceHelper.StartWcfService();
                    Program.CurrentID = id;
                }
                catch (Exception ex)
                {
                    Program.InternalLog(" InitializeAsFirstInstance: " + id + " Catch TypeExceptionFirstInstance FAILFAST ");
                    try
                    {
                        Program.InternalLog(" InitializeAsFirstInstance: " + id + " Trying LogExceptionToFile FAILFAST ");
                        // Failure details are appended to errors.txt, relative to the current
                        // directory. If that write also throws, the exception text goes to the
                        // internal log instead.
                        System.IO.File.AppendAllText("errors.txt", ex.ToString());
                        System.IO.File.AppendAllText("errors.txt", "\n");
                    }
                    catch (Exception)
                    {
                        Program.InternalLog(" InitializeAsFirstInstance: " + id + " Catch TypeExceptionFirstInstance FAILFAST " + " " + ex.ToString());
                    }
                }
            }
            else
            {
                // On this path the process hosts no service; it hands its work to the peer with
                // the same ID and returns false.
                Program.InternalLog(" InitializeAsFirstInstance: " + id + " Trying if not first instance FAILFAST ");

                // If another instance is detected, send signal to activate window in first instance and quit
                if (id == "Trash")
                {
                    if (args.Contains("ignoreCurrent"))
                    {
                        List<string> drives = new List<string>();
                        // With ignoreCurrent present, the peer's flash-drive list is fetched
                        // first, and a null answer leaves the list empty.
                        string[] tempDrives = GetFlashDrives(id);
                        if (tempDrives != null)
                            drives = new List<string>(tempDrives);

                        if (args.Contains("IsSkipUnreachableVolume") || !drives.Contains(args[2]) || id == "Trash")
                        {
                            SingleInstanceHelper.SignalFirstInstance(tempargs, id);
                        }
                        else
                        {
                            SingleInstanceHelper.ActivateFirstInstance(id, args[2]);
                        }
                    }
                    else if (id == "Trash") // Trash instance is the only instance that responds to the signals
                    {
                        SignalFirstInstance(tempargs, id);
                    }
                    else
                    {
                        SingleInstanceHelper.ActivateFirstInstance(id, null);
                    }

                }
                else
                {
                    Program.InternalLog(" InitializeAsFirstInstance: " + id + " Trying SignalFirstInstance FAILFAST " + string.Concat(tempargs));
                    // A non-Trash id forwards the whole command line to the matching peer, whose
                    // SendArguments replays it on that process's UI thread.
                    SingleInstanceHelper.SignalFirstInstance(tempargs, id);
                    Program.InternalLog(" InitializeAsFirstInstance: " + id + " Closing SignalFirstInstance FAILFAST ");
                }
            }

            Program.InternalLog(" InitializeAsFirstInstance: " + id + " Recurning return FAILFAST ");
            // Returns true only on the first-instance path, including when the host failed to
            // start.
            return isFirstInstance;
        }
    }
}
