/*
 * Starts the application. It fixes the thread culture to en-US and handles the two deactivation
 * switches. It then makes starting processes pass the instance checks one at a time through a
 * named semaphore, before choosing the main window type and instance id. A process that registers
 * first for its id may relaunch itself elevated, through a scheduled-task helper or a runas start.
 * Otherwise it builds the App, shows a splash screen on its own STA thread for the shell view, and
 * runs the WPF message loop. ReleaseSemaphore frees the slot before a relaunch, before the message
 * loop starts, when another instance owns the id, and when Main catches an exception. DoCleanup
 * runs in the finally. Crashes caught in Main or raised as unhandled exceptions are appended to
 * CrashLog.txt in the program folder and mark the last run as not finished ok.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using CleanMyPC.Common;
using CleanMyPC.Util;
using Common;
using CleanMyPC.View;
using CleanMyPC.OperationWindows;
using Common.WCFServices;
using CleanMyPC.WCFServices.SingleInstance;
using Common.HardcodedResources;
using Common.WCFServices.ActivationAppServiceContract;
using System.Threading;
using System.Security.Principal;
using System.Globalization;
using System.Text;
using System.Security.AccessControl;
using System.Security.Cryptography;
using Alvario.Infrastructure.Base;
using System.Security.Cryptography.X509Certificates;
using Alvario.Modules.Language.Managers;
using Alvario.Common.SentryRaven;
using System.Threading.Tasks;
using CleanMyPC.Windows;
using System.ServiceModel.Description;
using Microsoft.Win32;

#endregion

namespace CleanMyPC
{
    public static class Program
    {
        /// <summary>
        /// Set by the instance checks in Main. When no admin instance exists, or a non-admin trash
        /// or USB instance does, Main computes the main window type from the arguments instead of
        /// leaving it null.
        /// </summary>
        public static bool existAdminInstance;
        public static bool existsNonAdminTrashInstance;
        public static bool existsNonAdminUsbInstance;

        public const string ApplicationMutexId = "{D253E2A8-DB29-47FF-ACE9-E50518C62D70}";
        public const string AplicationTrashAutomaticCleanupMutexId = "{9d3fb4db-5301-4cbf-b759-e3c07583b693}";
        public const string AplicationUsbAutomaticCleanupMutexId = "{9d3fb4db-5301-4cbf-b759-e3c07583b693}";

        /// <summary>
        /// Named semaphore shared by starting processes of this program. Main opens or creates it
        /// and ReleaseSemaphore releases it, so concurrent starts reach the instance checks one at
        /// a time.
        /// </summary>
        public static Semaphore processSemaphore = null;
        /// <summary>
        /// Set once in Main to the base id. It keeps that value even when the report or clean-up
        /// modes replace the local id.
        /// </summary>
        public static String CurrentID = string.Empty;
        /// <summary>
        /// Read before Main switches the thread culture, so it holds the user's own short date
        /// pattern rather than the en-US one.
        /// </summary>
        public static string SysDateFormat;
        /// <summary>
        /// Plain name without a Global\ or Local\ prefix, so the kernel object is created in the
        /// caller's session namespace.
        /// </summary>
        public static string semaphoreName = "testSem";

        private static bool enableInternalLog = false;
        private static string CleanMyPCLogFileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CleanMyPC\CleanMyPCLog.txt";

        [STAThread]
        public static void Main(string[] args)
        {
            SysDateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

            // From here on this thread formats and parses with en-US whatever the machine settings
            // are; the deactivation thread below copies this culture explicitly.
            var cult = new CultureInfo("en-US");
            System.Threading.Thread.CurrentThread.CurrentCulture = cult;
            System.Threading.Thread.CurrentThread.CurrentUICulture = cult;
            // The handlers are hooked before any other startup work, so failures from here on
            // reach the crash handler.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

            ApplicationHelper.Startup();

            try
            {
                // Relative paths used later, the Logs folder and CrashLog.txt, resolve against the
                // executable's folder because of this call, not against the caller's working
                // directory.
                Directory.SetCurrentDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                System.Windows.Forms.Application.EnableVisualStyles();

                // Hand-off file for the command line. An unelevated start writes its arguments
                // here before trying the scheduled-task route, and a -Deactivate start reads them
                // back if they are fresh.
                String param_null_arg = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CleanMyPC\Arguments.txt";
                var argslist = new List<String>(args);


                Type mainWindowType = null;
                // Instance id passed to InitializeAsFirstInstance; the report and clean-up modes
                // replace it below.
                string id = "CleanMyPC";
                CurrentID = id;

                #region Deactivation 

                // -DeactivateAndClose only runs the license deactivation and exits, before the
                // semaphore or the instance checks are touched. Any error from starting or joining
                // the thread is swallowed.
                if (argslist.Contains("-DeactivateAndClose"))
                {
                    #region Daectivate the License

                    try
                    {
                        // Foreground thread that takes on the en-US culture. Join keeps Main
                        // waiting until DeActivate returns, so the process does not exit mid-call.
                        var t0 = new Thread(new ThreadStart(CleanMyPC.Common.ActivationApp.DeActivate)) { IsBackground = false };

                        t0.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                        t0.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;

                        t0.Start();
                        t0.Join();

                    }
                    catch
                    {
                    }

                    #endregion

                    return;
                }
                else if (argslist.Contains("-Deactivate"))
                {
                    // -Deactivate acts only when the hand-off file exists and was written within
                    // the last 15 seconds. Otherwise Main carries on with normal startup and its
                    // own arguments.
                    var file = new FileInfo(param_null_arg);

                    if (file.Exists)
                    {
                        try
                        {
                            // Freshness check: a file written 10 seconds ago passes (10 < 15); one
                            // written 20 seconds ago is ignored and left untouched.
                            if (file.LastWriteTime + TimeSpan.FromSeconds(15) > DateTime.Now)
                            {
                                // The saved lines replace the current arguments. Because they come
                                // from Environment.GetCommandLineArgs, the first line is the
                                // program path itself.
                                argslist = new List<String>(File.ReadAllLines(param_null_arg, Encoding.UTF8));

                                // The file is emptied right after it is read, so a later read
                                // yields no arguments.
                                File.WriteAllLines(param_null_arg, new List<String>(), Encoding.UTF8);

                                ProcessStartInfo newprocessinfo = new ProcessStartInfo();
                                newprocessinfo.FileName = Assembly.GetExecutingAssembly().Location;
                                newprocessinfo.UseShellExecute = true;
                                var parms = string.Empty;

                                foreach (string str in argslist)
                                {
                                    // Each argument is quoted so the relaunched process sees the
                                    // same argument boundaries, including spaces and embedded
                                    // quotes.
                                    parms += QuoteArgument(str) + " ";
                                }
                                newprocessinfo.Arguments = parms.TrimEnd();
                                newprocessinfo.WorkingDirectory = Environment.CurrentDirectory;
                                // The runas verb together with UseShellExecute asks the shell for
                                // an elevated start, which shows the UAC prompt.
                                newprocessinfo.Verb = "runas";

                                // The semaphore slot and the single-instance registration are
                                // given up before the new process starts, so the elevated copy is
                                // not blocked by this one.
                                int res = ReleaseSemaphore();
                                DoCleanup();

                                #region Deactivation

                                try
                                {
                                    // A declined UAC prompt makes Process.Start throw; the error
                                    // is swallowed and this process returns.
                                    var p = Process.Start(newprocessinfo);
                                }
                                catch
                                {
                                } 

                                #endregion

                                return;
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
                #endregion

                #region Semaphore

                // SetIsCommonProcess returns its argument, so this line switches logging on.
                Logger.DontDoLogging = !SetIsCommonProcess(true);

                InternalLog("[*] Before opening Semaphore");

                try
                {
                    InternalLog("[*] Before opening Semaphore");

                    // OpenExisting throws WaitHandleCannotBeOpenedException when no process has
                    // created the semaphore yet, and UnauthorizedAccessException when its ACL
                    // denies access. Each case has its own catch below.
                    processSemaphore = Semaphore.OpenExisting(semaphoreName);

                    InternalLog("[*] After opening Semaphore");

                    if (processSemaphore != null)
                    {
                        // Waits up to 15 seconds for the single slot, with exitContext true. On
                        // timeout it releases one count itself and then waits with no limit; if
                        // that release succeeds, the next wait can take the count it just added.
                        if (!processSemaphore.WaitOne(15000, true))
                        {
                            InternalLog(@"...............-> Waiting for Semaphore reset <-..............");

                            int res = ReleaseSemaphore();

                            InternalLog("[>] Calling Release Semaphore inside opening IF");

                            var sm = processSemaphore.WaitOne();

                            InternalLog("[>] After waiting for Semaphore reset <-..............");
                        }
                    }
                    else
                    {
                        InternalLog("[*] OpenExisting() on Semaphore returned 'null', but did not thrown exception");

                        // Throwing here sends the null case into the
                        // WaitHandleCannotBeOpenedException handler, which creates the semaphore.
                        throw new System.Threading.WaitHandleCannotBeOpenedException("Hack: force processSemaphore == null to retrigger initialization");
                    }
                }
                catch (UnauthorizedAccessException accessEx)
                {
                    InternalLog("[-] Error Opening Semaphore : " + accessEx.ToString());

                    #region Changing ACL

                    try
                    {
                        InternalLog("[>] Trying to change ACL");

                        // Access denied: the semaphore is reopened with only read and
                        // change-permission rights. A Deny rule on Modify and Synchronize for the
                        // current user is swapped for an Allow rule, the change is applied, and
                        // the semaphore is opened again with default rights.
                        processSemaphore = Semaphore.OpenExisting(semaphoreName, SemaphoreRights.ReadPermissions | SemaphoreRights.ChangePermissions);

                        InternalLog("[*] First retrieve the semaphore with both read and change security permissions.");

                        SemaphoreSecurity semSecurity = processSemaphore.GetAccessControl();

                        InternalLog("[*] Next, retrieve the semaphore's current access control list, containing the access rights granted to each user (the listed user's all users and current user).");

                        String semUser = Environment.UserDomainName + "\\" + Environment.UserName;
                        InternalLog("[>] Semaphore user: " + semUser);

                        SemaphoreAccessRule mtxAccessRule;

                        // Remove a rule that denies the current user the right to enter or release the semaphore.
                        mtxAccessRule = new SemaphoreAccessRule(semUser, SemaphoreRights.Modify | SemaphoreRights.Synchronize, AccessControlType.Deny);
                        InternalLog("[>] Create a new rule that denies access");

                        // RemoveAccessRule returns false when no matching Deny rule exists. The
                        // result is not checked, and the Allow rule is added either way.
                        bool res = semSecurity.RemoveAccessRule(mtxAccessRule);
                        InternalLog("[>] Call RemoveAccessRule to add the new rule, then call SetAccessControl to apply the changes");


                        InternalLog("[>] Replace denial rule with an identical rule that allows access rights.");

                        // Next, add an identical rule that allows the necessary rights.
                        mtxAccessRule = new SemaphoreAccessRule(semUser, SemaphoreRights.Modify | SemaphoreRights.Synchronize, AccessControlType.Allow);
                        InternalLog("[>] Create a new rule that allows access.");

                        semSecurity.AddAccessRule(mtxAccessRule);
                        InternalLog("[>] Call AddAccessRule.");

                        InternalLog("[>] Applying the new access control list.");

                        // Set the new access control list for the semaphore object and update the ACL.
                        processSemaphore.SetAccessControl(semSecurity);
                        InternalLog("[>] Finally, call SetAccessControl to apply the changes to the semaphore. Because the current user owns the mutex object, it can update the ACL, even though it has been denied the right to enter or release the mutex.");

                        InternalLog("[>] Reopening the semaphore.");

                        // Now open the semaphore with the rights required to enter it.
                        processSemaphore = Semaphore.OpenExisting(semaphoreName);

                        InternalLog("[>] Now open the mutex to test, with Synchronize permission.");

                    }
                    catch (System.Exception excUnauthorized)
                    {
                        // If a step fails, processSemaphore keeps whatever the last successful
                        // open returned. That can be the handle with only read and
                        // change-permission rights, or null. Startup continues either way.
                        InternalLog("[-] Error changing ACL => " + excUnauthorized.Message);
                    }

                    #endregion
                }
                catch (System.Threading.WaitHandleCannotBeOpenedException noHandleEx)
                {
                    #region Creating New

                    try
                    {
                        InternalLog("[*] In CATCH for OpenExisting, executing new Semaphore(...)");

                        // Created with an initial count of 0 and a maximum of 1. The creator
                        // starts out holding the only slot, and other starting processes block in
                        // WaitOne until it calls ReleaseSemaphore.
                        processSemaphore = new Semaphore(0, 1, semaphoreName);

                        InternalLog("[*] Exiting catch after executing new Semaphore(...)");
                        #region Setting the Semaphore access

                        // The Deny-to-Allow rule swap below edits this SemaphoreSecurity object
                        // for the current user.
                        SemaphoreSecurity semSecurity = processSemaphore.GetAccessControl();

                        InternalLog("[*] Next, retrieve the semaphore's current access control list, containing the access rights granted to each user (the listed user's all users and current user).");

                        String semUser = Environment.UserDomainName + "\\" + Environment.UserName;
                        InternalLog("[>] Semaphore user: " + semUser);

                        SemaphoreAccessRule mtxAccessRule;

                        // Remove a rule that denies the current user the right to enter or release the semaphore.
                        mtxAccessRule = new SemaphoreAccessRule(semUser, SemaphoreRights.Modify | SemaphoreRights.Synchronize, AccessControlType.Deny);

                        InternalLog("[>] Create a new rule that denies access.");

                        bool res = semSecurity.RemoveAccessRule(mtxAccessRule);

                        InternalLog("[>] Call RemoveAccessRule to add the new rule, then call SetAccessControl to apply the changes.");
                        InternalLog("[>] Replace denial rule with an identical rule that allows access rights.");

                        // Next, add an identical rule that allows the necessary rights.
                        mtxAccessRule = new SemaphoreAccessRule(semUser, SemaphoreRights.Modify | SemaphoreRights.Synchronize, AccessControlType.Allow);

                        InternalLog("[>] Create a new rule that allows access.");

                        semSecurity.AddAccessRule(mtxAccessRule);

                        InternalLog("[>] Call AddAccessRule.");


                        #endregion
                    }
                    catch (System.Exception excNoHandle)
                    {
                        InternalLog("[-] Error creating New Semaphore => " + noHandleEx.Message);
                    }

                    #endregion
                }
                catch
                {
                    #region Created Anyway

                    try
                    {
                        InternalLog("[*] In CATCH for catch-All\n [>] Creating new Semaphore");

                        // Any other failure when opening also falls back to creating the semaphore
                        // with count 0 and maximum 1.
                        processSemaphore = new Semaphore(0, 1, semaphoreName);

                        InternalLog("[*] Created new Semaphore and exited from catch-all");
                    }
                    catch (System.Exception excCreateNewCatchAll)
                    {
                        InternalLog("[-] Error creating New Semaphore => " + excCreateNewCatchAll.Message);
                    }

                    #endregion
                }

                try
                {
                    // Logs is a relative path, so the folder is created next to the executable;
                    // failures are ignored.
                    if (!Directory.Exists("Logs"))
                    {
                        DirectoryInfo di = Directory.CreateDirectory("Logs");
                    }
                }
                catch
                {
                }

                InternalLog("[*] If Semaphore is not null and Count ");

                #endregion

                #region Instance Checker

                try
                {                 
                    // A failure in any of the three checks leaves the remaining flags at their
                    // previous values, which are false on a fresh start.
                    existAdminInstance = SingleInstanceHelper.ExistsAdminInstance();
                    existsNonAdminTrashInstance = SingleInstanceHelper.ExistsNonAdminTrashInstance();
                    existsNonAdminUsbInstance = SingleInstanceHelper.ExistsNonAdminUsbInstance();

                    InternalLog("[*] Checked for existing Admin, Trash Cleaner and Usb Cleaner instances");
                }
                catch (Exception excEx)
                {
                    InternalLog("[-] Error executing AdminInstance tool => " + excEx.ToString());  
                }                

                // The window type is computed only for a report run, when no admin instance
                // exists, or when a non-admin trash or USB instance does. Otherwise mainWindowType
                // stays null and the id stays CleanMyPC.
                if (argslist.Contains((ProgramMode.Report).ToString()) || !existAdminInstance ||
                                                      existsNonAdminTrashInstance || existsNonAdminUsbInstance)
                {
                    mainWindowType = App.GetMainWindowType(argslist.ToArray());
                    InternalLog("[*] After App.GetMainWindowType(In situario 1) => " + mainWindowType.ToString());

                    if (mainWindowType == typeof(ReportWindow))
                    {
                        // A fresh GUID suffix gives each report run its own id, and logging is
                        // turned off for it.
                        id = "CleanMyPC" + Guid.NewGuid();

                        Logger.DontDoLogging = !SetIsCommonProcess(false);
                    }
                    else if (mainWindowType == typeof(AutomaticCleanUp))
                    {
                        // The clean-up pop-ups run as the user in a copy of their own, which the
                        // later pop-ups' starts signal.
                        id = "Trash";
                    }
                }

                #endregion

                InternalLog("[*] After App.GetMainWindowType(In situario 2)");

                #region Comm with Existing Instance

                // Only the process that registers first for this id runs the application.
                // Otherwise control goes to the else branch, which just releases the semaphore.
                if (CleanMyPC.WCFServices.SingleInstance.SingleInstanceHelper.InitializeAsFirstInstance(id))
                {
                    // Shared with the splash thread and the MainWindowLoaded handler. The window
                    // is created on the splash thread, the event hands control between threads,
                    // and thread stays null when no splash is shown.
                    SplashScreenWindow splashScreenWindow = null;
                    AutoResetEvent ev = null;
                    Thread thread = null;
                    //--------------------------
                    //                                 Setting Installation date
                    //--------------------------
                    SetCleanMyPCInstallDateIfNeeded();
                    //--------------------------
                    InternalLog("[*] Exited logging seguemts");
                    // Logging is on from here for every first instance, including report runs that
                    // switched it off above.
                    Logger.DontDoLogging = false;

                    #region App.xaml

                    App app;

                    if (!Logger.DontDoLogging)
                    {
                        InternalLog("[*] Checking administrator rights");

                        #region elevate priviledges
                        var winPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                        // Being an administrator here means the token is elevated. A non-elevated
                        // admin under UAC returns false. The clean-up pop-ups keep the user's
                        // rights.
                        var isElevated = winPrincipal.IsInRole(WindowsBuiltInRole.Administrator);

                        // An unelevated start that is not the Trash mode tries these steps in
                        // order: the scheduled-task route, the Windows 10/11 startup message, the
                        // -uac message, and finally a runas relaunch of itself.
                        if (!isElevated && id != "Trash")
                        {
                            try
                            {
                                // Compared by Version ordering: 6.1 > 5.2 and 10.0 > 5.2 enter the
                                // block, while 5.1 and 5.2 itself skip it.
                                var win7 = new Version(5, 2);

                                if (Environment.OSVersion.Version > win7)
                                {
                                    // The output is read to the end before WaitForExit, so a full
                                    // redirected pipe cannot stall the child process.
                                    var p = new Process { StartInfo = { FileName = "whoami", Arguments = "/priv", UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = true } };
                                    p.Start();
                                    var outputWho = p.StandardOutput.ReadToEnd();
                                    p.WaitForExit();
                                    var file = Assembly.GetEntryAssembly().Location;

                                    // The pattern is matched with string.Contains below, so its
                                    // characters are compared literally.
                                    var pathSearchStr = $@"(Enabled).*""{file}""";
                                    var isValid = false;

                                    XmlDocument xDoc = new XmlDocument();
                                    // A null XmlResolver keeps LoadXml from fetching any external
                                    // DTD or entity.
                                    xDoc.XmlResolver = null;
                                    xDoc.LoadXml(outputWho);

                                    var root = xDoc.GetElementsByTagName("AUDIT_DATA");
                                    
                                    // A node counts only when one child named Privilege Name
                                    // contains the pattern and one named Description contains
                                    // -Deactivate. A single matching node sets isValid.
                                    foreach (XmlNode node in root)
                                    {
                                        var tPath = false;
                                        var tUAC = false;
                                        foreach (XmlNode child in node)
                                        {
                                            var innerText = child.InnerText.Trim().Trim('"');

                                            if (child.Name == "Privilege Name")
                                            {
                                                if (innerText.Contains(pathSearchStr))
                                                {
                                                    tPath= true;
                                                }
                                            }

                                            if (child.Name == "Description")
                                            {
                                                if (innerText.Contains("-Deactivate"))
                                                {
                                                    tUAC = true;
                                                }
                                            }
                                        }
                                        if (tPath && tUAC)
                                        {
                                            isValid = true;
                                        }
                                    }                                                               

                                    try
                                    {
                                        if (!Directory.Exists(Path.GetDirectoryName(param_null_arg)))
                                        {
                                            DirectoryInfo di = Directory.CreateDirectory(Path.GetDirectoryName(param_null_arg));
                                        }

                                        // The full command line, program path first, is saved for
                                        // a later -Deactivate start, whether or not the task route
                                        // is taken. Failures to write are ignored.
                                        File.WriteAllLines(param_null_arg, Environment.GetCommandLineArgs(), Encoding.UTF8);
                                    }
                                    catch (Exception) { }

                                    if (isValid)
                                    {
                                        // The helper runs hidden with CleanMyComputerTask as its
                                        // argument. Exit code 0 ends this process; any other code
                                        // falls through to the message and runas paths.
                                        var newprocessinfo = new Process { StartInfo = { UseShellExecute = false } };
                                        newprocessinfo.StartInfo.FileName = @"RunAsTask.exe";
                                        newprocessinfo.StartInfo.RedirectStandardError = true;
                                        newprocessinfo.StartInfo.RedirectStandardOutput = true;
                                        newprocessinfo.StartInfo.CreateNoWindow = true;
                                        newprocessinfo.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                                        newprocessinfo.StartInfo.Arguments = " CleanMyComputerTask";
                                        var p0 = newprocessinfo.Start();
                                        newprocessinfo.WaitForExit();
                                        if (newprocessinfo.ExitCode == 0)
                                        {
                                            return;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                            }

                            // Any exception in the task route lands in the empty catch above, and
                            // startup continues here.
                            InternalLog("1");
                            #region UAC Handling
                            // On Windows 10 or 11, the RunFromStartup message decides the outcome:
                            // false ends the process, true continues to the runas relaunch. Before
                            // the message is shown, logging is turned off and an App is created
                            // with false.
                            if ((global::Common.SystemProfiler.OsVersion == ReadableOSVersion.Windows10) ||
                                (global::Common.SystemProfiler.OsVersion == ReadableOSVersion.Windows11))
                            {
                                InternalLog("2");
                                Logger.DontDoLogging = true;

                                InternalLog("3");
                                app = new App(false);

                                InternalLog("4");
                                if (!CleanMyPC.Common.MessageManager.ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes.RunFromStartup))
                                {
                                    return;
                                }
                            }
                            else if (argslist.Contains("-uac"))
                            {
                                // On other systems, -uac shows the RunFromStartupLAST message and
                                // always exits without a relaunch, whatever the message returns.
                                InternalLog("5");
                                Logger.DontDoLogging = true;

                                InternalLog("3");
                                app = new App(false);

                                InternalLog("4");
                                var uacmsglast = CleanMyPC.Common.MessageManager.ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes.RunFromStartupLAST);

                                return;
                            }
                            #endregion

                            var startInfo = new ProcessStartInfo();
                            startInfo.FileName = Assembly.GetExecutingAssembly().Location;

                            startInfo.UseShellExecute = true;
                            var parms = string.Empty;

                            // The relaunch uses the original args, not argslist, quoted one by one
                            // as in the -Deactivate path.
                            foreach (var str in args)
                            {
                                parms += QuoteArgument(str) + " ";
                            }

                            startInfo.Arguments = parms.TrimEnd();

                            startInfo.WorkingDirectory = Environment.CurrentDirectory;
                            startInfo.Verb = "runas";

                            // As in the -Deactivate path, the semaphore and the instance
                            // registration are released before the elevated copy starts. If the
                            // prompt is declined, this process still returns.
                            int res = ReleaseSemaphore();
                            DoCleanup();

                            #region Deactivation

                            try
                            {
                                var p = Process.Start(startInfo);
                            }
                            catch
                            {
                            }

                            #endregion

                            return;
                        }

                        InternalLog("8");
                        #region Init of local vars for Splash, Event, NewThread    
                        // Auto-reset event that hands control between the splash thread and this
                        // thread: each Set lets exactly one WaitOne through.
                        ev = new AutoResetEvent(false);
                        #endregion
                        
                        if (mainWindowType == typeof(ShellView))
                        {
                            InternalLog("[*] ShowSplashScreen?");
                             
                            var userSettings = UserSettings.Current;

                            // The splash is shown in the user's saved interface language, which is
                            // set before the window is built.
                            TranslationManager.Instance.CurrentLanguage = new CultureInfo(userSettings.InterfaceLanguage);

                            thread = new Thread((System.Threading.ThreadStart)(() =>
                            {
                                // The window is created on the new thread, which therefore owns
                                // it. Later calls from other threads must go through its
                                // Dispatcher.
                                splashScreenWindow = new SplashScreenWindow(userSettings);

                                splashScreenWindow.Loaded += (s,e) =>
                                {
                                    // First signal: the splash has loaded. The main thread waits
                                    // for it below.
                                    ev.Set();
                                };

                                // ShowDialog runs this thread's message loop until the window is
                                // closed from another thread through its Dispatcher.
                                bool? dialogResult = splashScreenWindow.ShowDialog();
                            }));

                            // A WPF window needs an STA thread. Marking the thread as background
                            // lets the process end even if the splash dialog is still open.
                            thread.SetApartmentState(ApartmentState.STA);
                            thread.IsBackground = true;

                            thread.Start();

                            InternalLog("[*] Called new Thread for SplashWindow");
                        }

                        #endregion
                        
                        #region if elevation required
                        InternalLog("[*] After calling SplashWindow");
                        
                        InternalLog("[*] Proceeding to instantiate app => App.xaml");
                        
                        InternalLog("[*] Before instantiating app\n");
                        // The App is built with true while the splash is visible; HasFailture
                        // decides which splash hand-off follows.
                        app = new App(true);
                        
                        InternalLog("[*] Before instantiating app\n");
                        InternalLog("[*] Finished instantiating app\n");
                        if (mainWindowType == typeof(ShellView))
                        {
                            // On failure, the main thread waits for the splash to load and closes
                            // the event. It then closes the window synchronously through the
                            // window's dispatcher, since only that thread may touch it.
                            if (app.HasFailture)
                            {
                                var ok = ev.WaitOne();
                                ev.Close();

                                if (splashScreenWindow != null)
                                {
                                    var t1 = splashScreenWindow.Dispatcher.Invoke(new System.Threading.ThreadStart(delegate
                                    {
                                        splashScreenWindow.Close();
                                    }));
                                }
                            }
                            else
                            {
                                // On success, after the load signal, app.Locale is handed to the
                                // splash asynchronously. The delegate sets the event again, and
                                // the MainWindowLoaded handler below waits on that second signal
                                // before closing the splash.
                                var ok = ev.WaitOne();

                                if (splashScreenWindow != null)
                                {
                                    var t1 = splashScreenWindow.Dispatcher.BeginInvoke(new System.Threading.ParameterizedThreadStart(delegate (object locale)
                                    {
                                        var splashScreenViewModel = splashScreenWindow.DataContext
                                                                    as CleanMyPC.ViewModel.SplashScreen.SplashScreenViewModel;
                                        
                                        if (splashScreenViewModel != null)
                                        {
                                            splashScreenViewModel.ShowLoadedData(locale);
                                        }

                                        ev.Set(); // signal threads that update is complete

                                    }), new object[] { app.Locale });
                                }
                            }

                            if (SystemProfiler.IsSunSystem)
                            {
                                // Background thread that writes one log line while IsSunSystem
                                // holds; logOnce ends the loop after the first pass.
                                var t = new Thread((ThreadStart)(() =>
                                {
                                    var logOnce = true;
                                    while (SystemProfiler.IsSunSystem && logOnce)
                                    {
                                        InternalLog("Stop Angel File is present");
                                        logOnce = false;
                                    }
                                }))

                                { IsBackground = true };
                                t.Start();
                            }
                        }
                        #endregion

                        InternalLog("[*] HasFailuare Test, before initializing program");
                        // Program initialization runs only for an App without failure, and the
                        // main-window step only for the shell view.
                        if (!app.HasFailture)
                        {
                            IntializeProgram();

                            if (mainWindowType == typeof(ShellView))
                            {
                                IntializeProgramForMainWindow();
                            }
                        }

                        InternalLog("[*] After initializing program");
                    }
                    else
                    {
                        // This branch passes false to App only for report windows.
                        app = new App(mainWindowType != typeof(ReportWindow));
                    }

                   #endregion

                    #region Main app
                    if (!app.HasFailture)
                    {
                        InternalLog("[*] Before local xaml resources");
                        // ConstructApp is called before GetMainWindow builds the window from the
                        // arguments.
                        app.ConstructApp();

                        InternalLog("[*] Finished local xaml resources");
                        app.MainWindow = app.GetMainWindow(argslist.ToArray());

                        // A null main window ends Main here; the finally still runs DoCleanup.
                        if (app.MainWindow == null)
                            return;

                        InternalLog("[*] Instantiated app.Main ##in Skip IF");
                        
                        if (app.MainWindow is ShellView)
                        {
                            InternalLog("[*] Passing on resend parms to SplashScreen");

                            // Once the shell has loaded, this handler waits for the splash's
                            // second signal, closes the event and closes the splash on its own
                            // thread. Errors here are swallowed.
                            app.MainWindowLoadedEvent += (s, e) =>
                            {
                                try
                                {
                                    if (thread != null)
                                    {
                                        var t = ev.WaitOne();
                                        ev.Close();

                                        if (splashScreenWindow != null)
                                        {
                                            //see => http://stackoverflow.com/questions/5183561/closing-modal-dialog-from-separate-thread
                                            var t1 = splashScreenWindow.Dispatcher.Invoke(new System.Threading.ThreadStart(() => splashScreenWindow.Close()));
                                        }
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            };
                        }
                    }
                    else
                    {
                        // After a failure, report windows still get a light build and a main
                        // window. For other window types MainWindow is left as it is.
                        Logger.DontDoLogging = true;
                        if (mainWindowType == typeof(ReportWindow))
                        {
                            app.ConstructLightApp();

                            app.MainWindow = app.GetMainWindow(argslist.ToArray());
                        }
                    }

                    // Windows derived from CleanMyPcWindowBase are tagged as the admin application
                    // window.
                    var localShell = app.MainWindow as CleanMyPcWindowBase;
                    if (localShell != null)
                        localShell.ApplicationWindowIndex = WindowIndexType.ApplicationAdmin;


                    if (app.MainWindow != null)
                    {
                        App.AsignChangeMainWindowOnClosing(app.MainWindow);
                    }

                    // On a normal exit, the finish time is stored and the run is marked ok. The
                    // crash paths instead set LastTimeFinishedOk to false.
                    app.Exit += (s, e) =>
                    {
                        try
                        {

                            UserSettings.Current.LastTimeFinished = DateTime.Now;
                            UserSettings.Current.LastTimeFinishedOk = true;
                            UserSettings.Current.Save(true);

                            Logger.Log("Clean'Em Main program was exited !");
                        }
                        catch
                        {

                        }
                    };

                    InternalLog("[*] Starting Whole Skip IF");
                    // The semaphore is released before Run, which blocks until the app shuts down,
                    // so the next waiting start can go ahead while this one is running.
                    var r = ReleaseSemaphore();

                    app.OnStartupWindow(args);
                    var f = app.Run();

                    #endregion
                }
                else
                {
                    // Another process owns this id, so this one only releases its slot. The
                    // finally then cleans up and Main returns.
                    var r = ReleaseSemaphore();
                }

                #endregion
            }
            catch (Exception ex)
            {
                // A caught exception releases the slot first. Then, unless crash reporting is
                // disabled, a crash record is appended and the last run is marked as failed; each
                // write step swallows its own errors.
                var r = ReleaseSemaphore();
                if (!App.DontReportCrash)
                {
                    string currentVersion;
                    try
                    {
                        currentVersion = UserSettings.Current.Version;
                    }
                    catch
                    {
                        Version v = Assembly.GetExecutingAssembly().GetName().Version;
                        currentVersion = string.Format("{0}.{1}.{2}.0", v.Major, v.Minor, v.Build);
                    }

                    try
                    {
                        InternalLog("[*] EXCEPTION => " + ex.ToString());

                        File.AppendAllText("CrashLog.txt", string.Format("Date : {0}  Version: {1} \n", DateTime.Now, currentVersion));
                        File.AppendAllText("CrashLog.txt", ex.ToString());
                        File.AppendAllText("CrashLog.txt", "_______________________\n\n\n");
                    }
                    catch
                    {
                    }
                    try
                    {
                        UserSettings.Current.LastTimeFinishedOk = false;
                        UserSettings.Current.Save(true);
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                // DoCleanup runs on every return from the try block, including the early exits.
                DoCleanup();
            }
        }

        /// <summary>
        /// Quotes a single argument so that it is parsed back as exactly one argument
        /// by the standard Windows command-line rules.
        /// </summary>
        public static string QuoteArgument(string arg)
        {
            // Backslashes are counted rather than copied straight away. For the input a"b the
            // output is "a\"b". For C:\dir\ it is "C:\dir\\", because the trailing backslash is
            // doubled before the closing quote.
            var sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in arg ?? string.Empty)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Before a quote, n pending backslashes become 2n+1, so each backslash survives
                // and the quote is escaped: one backslash before a quote gives three backslashes
                // and then the quote. Before any other character the backslashes are written
                // unchanged.
                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled so the closing quote is not read as escaped. Null
            // or empty input yields just two quotes.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// Stops activation monitoring, cleans up the single-instance registration and runs
        /// App.OnExit. It is called before relaunches, in Main's finally and by the crash handler.
        /// </summary>
        private static void DoCleanup()
        {
            ActivationAppServiceAsCallback.StopMonitoring();
            SingleInstanceHelper.Cleanup();
            App.OnExit();
        }

        private static void SetCleanMyPCInstallDateIfNeeded()
        {
            // Writes the install date only when UserSettings has none. The key under HKLM is
            // opened for writing or created, which needs write access to that hive; any failure is
            // ignored.
            if (!UserSettings.CMPInstallDate.HasValue)
            {
                RegistryKey key = null;
                try
                {
                    key = Registry.LocalMachine.OpenSubKey(KeyPathResources.LocalMachineKey + "Software\\ZenmeLio\\CleanMyPC", true);
                    if (key == null)
                        key = Registry.LocalMachine.CreateSubKey(KeyPathResources.LocalMachineKey + "Software\\ZenmeLio\\CleanMyPC");

                    if (key != null)
                        key.SetValue("InstallDate", DateTime.Now.ToString("dd/MM/yyyy"));
                }
                catch
                {
                }
                finally
                {
                    // The key is closed in the finally whether the write succeeded or threw.
                    if (key != null)
                        key.Close();
                }
            }
        }

        /// <summary>
        /// Returns its argument unchanged; Main uses its negation for Logger.DontDoLogging.
        /// </summary>
        private static bool SetIsCommonProcess(bool isCommonProcess)
        {
            return isCommonProcess;
        }

        //----------------------------------------------------------

        private static void CurrentDomain_UnhandledException(object sender,
                                                                UnhandledExceptionEventArgs e)
        {
            var isCrash = e.IsTerminating.ToString();
            // ExceptionObject is cast with as, so a thrown object that is not an Exception gives
            // null here.
            var ex = e.ExceptionObject as Exception;

            if (!App.DontReportCrash)
            {
                // When reporting is enabled, the exception goes to Sentry, the crash log and the
                // settings, and a new copy started with -crash is meant to replace this one.
                SentryManager.Current.Save(ex);

                string currentVersion;
                try
                {
                    currentVersion = UserSettings.Current.Version;
                }
                catch
                {
                    Version v = Assembly.GetExecutingAssembly().GetName().Version;
                    currentVersion = string.Format("{0}.{1}.{2}.0", v.Major, v.Minor, v.Build);
                }

                File.AppendAllText("CrashLog.txt", string.Format("Date : {0}  Version: {1} \n", DateTime.Now, currentVersion));
                File.AppendAllText("CrashLog.txt", ex.ToString());
                File.AppendAllText("CrashLog.txt", "_______________________\n\n\n");

                try
                {
                    UserSettings.Current.LastTimeFinishedOk = false;
                    UserSettings.Current.Save(true);
                }
                catch
                {
                }

                try
                {
                    var exeFile = Assembly.GetExecutingAssembly().Location;
                    // If starting the replacement throws, a message box asks the user to restart
                    // the program manually.
                    var safeStart = HelpfulClass.SafeStartProcess(new Process { StartInfo = { FileName = exeFile, WorkingDirectory = Path.GetDirectoryName(exeFile), Arguments = "-crash" } });
                }
                catch
                {
                    var unexpectedErrorMb = System.Windows.MessageBox.Show("CleanMyPC just crashed. Can't restart it. Please restart it manually.");
                }
            }
            // Cleanup and Kill run whether or not reporting is enabled. Kill ends the process at
            // once, and errors from it are ignored.
            DoCleanup();

            try
            {
                Process.GetCurrentProcess().Kill();
            }
            catch
            {
            }
        }

        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Marking the exception observed keeps the task exception escalation policy from
            // ending the process.
            e.SetObserved();
        }



        //----------------------------------------------------------

        private static void IntializeProgram()
        {
            // Reads SystemInfo.Current and its string form before the main window is built; the
            // string is not kept.
            string dbeug = SystemInfo.Current.ToString();
        }

        //----------------------------------------------------------

        private static void IntializeProgramForMainWindow()
        {

        }

        //----------------------------------------------------------        

        public static void InternalLog(string msg)
        {
        }

        //----------------------------------------------------------

        /// <summary>
        /// Release Semaphore and reports back the result
        /// </summary>
        /// <returns>int</returns>
        /// <remarks>
        /// -1   semaphore null or release failed,
        ///  otherwise the count of the semaphore before the release.
        /// </remarks>        
        private static int ReleaseSemaphore()
        {
            // -1 is kept for a null semaphore and for any exception, including
            // SemaphoreFullException when the count is already at its maximum of 1.
            int resReleaseSem = -1;
            try
            {
                if (Program.processSemaphore != null)
                {
                    resReleaseSem = Program.processSemaphore.Release();
                }
            }
            catch
            {
            }
            return resReleaseSem;
        }
    }
}
