/*
 * Serves the single-instance contract that SingleInstanceHelper calls from other CleanMyPc
 * processes. Calls that touch the UI are queued onto the application dispatcher with BeginInvoke,
 * so they return to the caller before the window work runs. GetID reports Program.CurrentID, the
 * role that peers match against.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Alvario.Common.Helper;
using CleanMyPC.OperationWindows;
using Common.SingleInstanceServiceReference;

namespace CleanMyPC.WCFServices.SingleInstance
{
    /// <summary>
    /// InstanceContextMode.Single keeps one service object for the calls from all peers.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class SingleInstanceService : ISingleInstanceService
    {
        /// <summary>
        /// Always returns an empty array, so a peer reading it gets an empty drive list.
        /// </summary>
        public string[] GetFlashDrives()
        {
            List<string> starts = new List<string>();
            return starts.ToArray();
        }

        /// <summary>
        /// Does nothing when no application exists or when param is not null; otherwise it
        /// activates the main window and tries to bring it to the front.
        /// </summary>
        public void ActivateWindow(string param = null)
        {
            if (App.CurrentApp != null)
            {
                App.CurrentApp.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    if (param == null)
                    {
                        App.CurrentApp.MainWindow.Activate();
                        
                        MoveToForeground.TryMoveToForegroundWithoutFocus(Application.Current.MainWindow);
                    }
                }));
            }
        }

        public string GetID()
        {
            return Program.CurrentID;
        }

        /// <summary>
        /// The arguments are copied before being queued. For arguments that select
        /// AutomaticCleanUp, the UI-thread work shows a new window instead of passing them to
        /// SignalExternalCommandLineArgs.
        /// </summary>
        public void SendArguments(String[] args)
        {
            var newArgs = new List<string>();
            foreach (var s in args)
            {
                newArgs.Add(s);
            }

            if (App.CurrentApp != null)
            {
                App.CurrentApp.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    // A later clean-up pop-up opens beside those on screen.
                    if (App.GetMainWindowType(newArgs.ToArray()) == typeof(AutomaticCleanUp))
                    {
                        App.CurrentApp.GetMainWindow(newArgs.ToArray()).Show();
                        return;
                    }

                    var result = App.CurrentApp.SignalExternalCommandLineArgs(newArgs);
                    // Activation failures are written to the console and are not rethrown.
                    try
                    {
                        App.CurrentApp.MainWindow.Activate();
                        MoveToForeground.TryMoveToForegroundWithoutFocus(Application.Current.MainWindow);
                    }
                    catch (Exception exception)
                    {
                        Console.WriteLine(exception);
                    }
                }));
            }
        }
    }
}
