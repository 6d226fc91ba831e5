/*
 * Entry point of a single-instance reminder process. Main fixes the working directory and the
 * translation language, then hands control to the base class's Run. RunFirstInstance starts the
 * WPF App. OnExternalArgumentsArrived takes arguments from a later launch, filters out quick
 * repeats, and passes the rest to ReminderWindowsManager. The overrides at the end supply fixed
 * names and identifiers to the base class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;

using ReminderSystem.SingleInstance;
using ReminderSystem.WCFHelpers;
using Alvario.Common.GoogleAnalytics;
using Alvario.Modules.Language.Managers;
using Alvario.Modules.Logging.Loggers;
using CleanMyPC;
using CleanMyPC.Common;
using Alvario.Modules.Language.Providers;
using System.Globalization;

namespace ReminderSystem
{
    public class Program : SingleInstanceProgramBase
    {
        #region Public Methods
        #region static main - must be only one entry to program !!!
        [STAThread]
        public static int Main(string[] args)
        {
            ApplicationHelper.Startup();
            Program program = new Program();

            program.ImplementationUsed = SingleInstanceImplementation.ManiacMode;

            // Relative paths resolve against the executable's folder regardless of the launch
            // directory; if that folder is null, startup aborts.
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (path == null)
                throw new InvalidOperationException();
            Directory.SetCurrentDirectory(path);


            TranslationManager.Instance.TranslationProvider = new ReminderTranslationProvider();
            // The language comes from the user's InterfaceLanguage setting and is set before Run,
            // so it is in place before App starts.
            TranslationManager.Instance.CurrentLanguage = new CultureInfo(UserSettings.Current.InterfaceLanguage);
            return program.Run(args);
        }
        #endregion

        #region WCF
        /// <summary>
        /// The process-id suffix gives each process its own address under ReminderSystem/.
        /// </summary>
        public override WCFUriBase GetSingleInstanceWcfUri(int processId)
        {
            return new WcfUri
            {
                UserName = WCFUriBase.AppUserName,
                ServiceAddr = @"ReminderSystem/",
                Suffix = processId.ToString()
            };
        }
        #endregion

        #region Single Instance
        public override void OnExternalArgumentsArrived(string[] args)
        {
            if (DDosShield(args))
                return;

            ReminderWindowsManager reminderWindowsManager = new ReminderWindowsManager();
            reminderWindowsManager.ProcessArgs(args);
        }
        public override void RunFirstInstance(List<string> argsList)
        {
            // Due to the fact that NT 6+ didn't let you POPUP window from background process we must do that like this...
            // also it's impossible to call the UI from the second process through WCF...

            App app = new App();
            app.InitializeComponent();
            // Run blocks until the WPF application shuts down.
            int runResult = app.Run();
        }
        public override void RunSecondInstance(List<string> argsList)
        {

        }
        #endregion
        #endregion

        #region Private Properties

        private string[] LastShownArgs { get; set; } = new string[] { string.Empty };
        /// <summary>
        /// DateTime(2000) is 2000 ticks, far in the past, so the first DDosShield call is never
        /// suppressed.
        /// </summary>
        private DateTime LastShownTime { get; set; } = new DateTime(2000);

        #endregion

        #region Constructor
        public Program()
        {
        }
        #endregion
        #region Impelented Abstarct members

        public override string ForceFirstInstanceCommandLineArgument
        {
            get { return "-ForceFirstInstanceRun"; }
        }
        public override string OtherProcessesExecutionLockingSemaphoreName
        {
            get { return "ReminderSystemOtherProcessesExecutionLock"; }
            set
            {
                throw new NotSupportedException(@"Setter not supported");
            }
        }
        public override string ProgramId
        {
            get { return "A80befcfec6c450cb293f5fbbf3d65b24"; }
            set
            {
                throw new NotSupportedException(@"Setter not supported");
            }
        }


        #endregion

        #region Double Instance Memberes

        /// <summary>
        /// Returns true, without updating state, when args equal the last accepted args element by
        /// element and fewer than two seconds have passed. Only acceptance resets the time, so
        /// identical args at 0 s, 1 s and 2.5 s are accepted, dropped and accepted.
        /// </summary>
        private bool DDosShield(string[] args)
        {
            if (args.SequenceEqual(LastShownArgs))
            {
                if (DateTime.Now < LastShownTime.AddSeconds(2))
                {
                    return true;
                }
            }

            LastShownArgs = args;
            LastShownTime = DateTime.Now;

            return false;
        }

        #endregion
    }
}
