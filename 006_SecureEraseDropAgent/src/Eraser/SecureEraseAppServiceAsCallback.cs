/*
 * Acts as the duplex callback object for the erase NT service connection: it opens a client
 * channel and re-registers it from time to time, forwards user commands to the service, and turns
 * service callbacks into calls on its delegate properties. It keeps StoredPaths, the list of paths
 * the service accepted, under addingToPathesCollectionLockObj, so GetNotStoredPaths can filter out
 * paths already sent. A successful SendRegisterWindow must come first, since each Send method does
 * nothing while ChanelInstance is null. A one-shot timer, rearmed on every registration attempt
 * and on each channel fault, calls SendRegisterWindow again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Common;
using Common.SecureEraseNTServiceReference;
using Common.SecureEraseStarterServiceReference;
using Common.Wcf;

namespace SecureEraseDropAgent.Eraser
{
    /// <summary>
    /// Single instance context: WCF dispatches every callback to this one object, so the delegates
    /// and StoredPaths are shared across callback threads.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class SecureEraseAppServiceAsCallback : ISecureEraseNTServiceCallback
    {

        /// <summary>
        /// Replaced on each SendRegisterWindow that creates a client; null until the first one,
        /// which makes the Send methods return without doing anything.
        /// </summary>
        public SecureEraseNTServiceClient ChanelInstance { get; set; }

        private Timer reconnectTimer;

        /// <summary>
        /// Taken from the binding's receive timeout after a connect, or set to 5 seconds after a
        /// failure or a fault; SetReconnectTimer schedules re-registration at 90% of it.
        /// </summary>
        public TimeSpan CurrentReceiveTimeout { get; set; }

        private List<string> _storedPaths = new List<string>();
        public List<string> StoredPaths
        {
            get
            {
                return _storedPaths;
            }
            set
            {
                _storedPaths = value;
            }
        }

        public AddingFilesRejectedAction AddingPathsRejected { get; set; }
        public Action<long> AddingFilesFinished { get; set; }
        public Action<double> CleaningProgressChanged { get; set; }
        public CleanFinishedWithItemsNumberAction CleaningFinished { get; set; }
        public Action<int> CustomCommandReceived { get; set; }

        #region ISecureEraseNTServiceCallback Members


        /// <summary>
        /// Guards StoredPaths; AddPathesSync holds it across the service call, so concurrent adds
        /// run one after another.
        /// </summary>
        public object addingToPathesCollectionLockObj = new object();

        /// <summary>
        /// Serializes the AddingPathsRejected and AddingFilesFinished notifications, so the two
        /// never run at the same time.
        /// </summary>
        private object reportingPathsRejectedLockObj = new object();

        public void ReportCannotEraseFiles(string[] paths, bool accessDenied)
        {
            // Handled on a new thread, so this callback returns without waiting for the lock or
            // the handlers; the caller's cultures are copied onto that thread.
            Thread thread = new Thread(() => ReportCannotEraseFilesSync(paths, accessDenied))
            {
                CurrentCulture = Thread.CurrentThread.CurrentCulture,
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture
            };
            thread.Start();
        }

        public void ReportCannotEraseFilesSync(string[] paths, bool accessDenied)
        {
            lock (addingToPathesCollectionLockObj)
            {
                for (int i = 0; i < paths.Length; i++)
                {
                    // List.Remove drops only the first exact, case-sensitive match; paths not in
                    // the list are skipped.
                    bool removed = StoredPaths.Remove(paths[i]);
                }
            }
            // Raised after the path lock is released; accessDenied true maps to AccessDenied and
            // false to NoSuchDirectoryOrFile.
            RaiseAddingPathsRejected(paths, accessDenied
                                                ? FilesRejectedReason.AccessDenied
                                                : FilesRejectedReason.NoSuchDirectoryOrFile);
        }

        public void ReportFilesChangingFinished(long currentSize)
        {
            App.Log("ReportFilesChangingFinished");
            lock (reportingPathsRejectedLockObj)
            {
                App.Log("ReportFilesChangingFinished Entered lock currentSize = " + currentSize);
                if (AddingFilesFinished != null)
                    AddingFilesFinished(currentSize);
                App.Log("ReportFilesChangingFinished: AddingFilesFinished() Leaved lock");
            }
            App.Log("ReportFilesChangingFinished Leaved lock");
        }
        public void ProgressChanged(double currentProgress)
        {
            if (CleaningProgressChanged != null)
                CleaningProgressChanged(currentProgress);
        }
        public void CleanFinished(long cleanedSize, int numberOfCleanedItems, bool limitationDenied, bool securityDenied)
        {
            // A finished clean empties StoredPaths, so the same paths can be added again
            // afterwards.
            lock (addingToPathesCollectionLockObj)
            {
                StoredPaths.Clear();
            }
            if (CleaningFinished != null)
                CleaningFinished(cleanedSize, numberOfCleanedItems, limitationDenied, securityDenied);
        }
        public void ExecuteCommand(int command)
        {
            if (CustomCommandReceived != null)
            {
                CustomCommandReceived(command);
            }
        }
        #endregion

        public void SendRegisterWindow()
        {
            App.Log("SendRegisterWindow Start");
            SecureEraseNTServiceClient client = null;
            // The channel is created on a separate background thread, and Join blocks this call
            // until it finishes; client stays null if the helper returns no client.
            Thread createChannelThread = new Thread(() =>
            {
                client = WCFClientHelper.CreateSecureEraseNTServiceClient(this, WCFUri.SecureEraseNTServiceDropAgentClientId);
            });
            createChannelThread.IsBackground = true;
            createChannelThread.Name = "createChannelThread";
            createChannelThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            createChannelThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            createChannelThread.Start();
            createChannelThread.Join();
            if (client != null)
            {
                App.Log("SendRegisterWindow Created");
                var previousClient = ChanelInstance;
                ChanelInstance = client;
                // A fault on the new channel schedules a reconnect after 4.5 seconds through
                // InnerChannel_Faulted.
                ChanelInstance.InnerChannel.Faulted += InnerChannel_Faulted;
                CurrentReceiveTimeout = client.Endpoint.Binding.ReceiveTimeout;
                // Rearming here repeats registration at 90% of the receive timeout; e.g. a
                // 10-minute timeout re-registers every 9 minutes.
                SetReconnectTimer();

                App.Log("SendRegisterWindow RegisterWindow start");
                try
                {
                    var registered = client.RegisterWindow();
                    App.Log("SendRegisterWindow RegisterWindow end, result is " + registered);
                }
                catch (Exception ex)
                {
                    App.Log(ex.ToString());
                }
                // The old channel is released once the service holds the new one, so no callback
                // is sent to a closed channel in between.
                if (previousClient != null)
                {
                    // Unsubscribing before Abort keeps events from the discarded channel from
                    // rearming the reconnect timer.
                    previousClient.InnerChannel.Faulted -= InnerChannel_Faulted;
                    previousClient.Abort();
                }
            }
            else
            {
                // When no client was created, the next attempt comes after 0.9 × 5 s = 4.5
                // seconds, and ChanelInstance keeps its previous value.
                CurrentReceiveTimeout = TimeSpan.FromSeconds(5);
                SetReconnectTimer();
            }
            App.Log("SendRegisterWindow End");
        }

        void InnerChannel_Faulted(object sender, EventArgs e)
        {
            App.Log("SendRegisterWindow Faulted " + sender);
            CurrentReceiveTimeout = TimeSpan.FromSeconds(5);
            SetReconnectTimer();
        }

        private void SetReconnectTimer()
        {
            // Exchange swaps in the new timer atomically, so calls from a timer thread and from a
            // fault handler each dispose the timer they replaced and only one stays live; a period
            // of -1 ms makes each timer fire once.
            var previousTimer = Interlocked.Exchange(ref reconnectTimer, new Timer(obj => SendRegisterWindow(), null, TimeSpan.FromMinutes(CurrentReceiveTimeout.TotalMinutes * 0.9), TimeSpan.FromMilliseconds(-1)));
            if (previousTimer != null)
                previousTimer.Dispose();
        }

        public void SendCleanState()
        {
            // StoredPaths is cleared before the service call, even when no channel exists.
            lock (addingToPathesCollectionLockObj)
            {
                StoredPaths.Clear();
            }
            if (ChanelInstance != null)
            {
                ChanelInstance.CleanState();
            }
        }

        public void Dispose()
        {
            if (reconnectTimer != null)
            {
                try
                {
                    reconnectTimer.Dispose();
                }
                catch
                { }
            }
            if (ChanelInstance != null)
            {
                try
                {
                    // Pending erasure is cancelled before closing; an exception from either call,
                    // e.g. on a faulted channel, is swallowed.
                    ChanelInstance.CancelErase();
                    ChanelInstance.Close();
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Returns the paths that are not yet in the stored paths list.
        /// </summary>
        /// <param name="paths"></param>
        public List<string> GetNotStoredPaths(string[] paths)
        {
            lock (addingToPathesCollectionLockObj)
            {
                List<string> newlyStoredPaths = new List<string>();

                for (int j = 0; j < paths.Length; j++)
                {
                    string path = paths[j];
                    // Comparison ignores case under the current culture, so "C:\A" and "c:\a"
                    // count as the same path; a new path repeated within paths is returned each
                    // time it appears.
                    if (!StoredPaths.Contains(path, StringComparer.CurrentCultureIgnoreCase))
                    {
                        newlyStoredPaths.Add(path);
                    }
                }

                return newlyStoredPaths;
            }
        }

        public void AddPathes(string[] paths)
        {
            // Runs on a background thread, so the caller is not blocked by the lock or by the
            // service call.
            Thread thread = new Thread(() => AddPathesSync(paths))
            {
                IsBackground = true,
                CurrentCulture = Thread.CurrentThread.CurrentCulture,
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture
            };
            thread.Start();
        }
        private void AddPathesSync(string[] paths)
        {
            bool result = false;
            lock (addingToPathesCollectionLockObj)
            {
                App.Log("AddPathes ENTERED LOCK" + (ChanelInstance != null ? ChanelInstance.ToString() : "") + " current threadId = ");
                //incoming thread is blocked here while the previous thread is finishing the execution
                if (ChanelInstance != null)
                {
                    App.Log("AddPathes adding files...");
                    try
                    {
                        // An exception from the service leaves result false, which leads to the
                        // rejection path below.
                        result = ChanelInstance.AddFilesOrDirectoriesToDelete(paths);
                    }
                    catch(Exception ex)
                    {
                        App.Log(ex.ToString());
                    }
                    App.Log("AddPathesSync AddFilesOrDirectoriesToDelete ended with result = " + result);
                }

                if (result)
                {
                    // Only accepted paths are recorded, appended as given without removing
                    // duplicates.
                    StoredPaths.AddRange(paths);
                }
            }
            // Rejection covers a missing channel, a false reply and a thrown call;
            // AddingFilesFinished is then called with -1 as the size.
            if (!result)
            {
                RaiseAddingPathsRejected(paths, FilesRejectedReason.WrongState);
                ReportFilesChangingFinished(-1);
            }
        }

        public void SendStartErase()
        {
            App.Log("SendStartEraseWCF to point Entered");
            if (ChanelInstance != null)
            {
                App.Log("SendStartEraseWCF to point VALID");
                ChanelInstance.EraseFiles(-1);
            }
            App.Log("SendStartEraseWCF to point Leaved");
        }

        public void SendPauseErase()
        {
            if (ChanelInstance != null)
            {
                ChanelInstance.PauseErase();
            }
        }
        public void SendResumeErase()
        {
            if (ChanelInstance != null)
            {
                ChanelInstance.ResumeErase();
            }
        }
        public void SendCancelErase()
        {
            if (ChanelInstance != null)
            {
                ChanelInstance.CancelErase();
            }
        }


        private void RaiseAddingPathsRejected(string[] paths, FilesRejectedReason reason)
        {
            App.Log("RaiseAddingPathsRejected");
            lock (reportingPathsRejectedLockObj)
            {
                App.Log("RaiseAddingPathsRejected Entered Locker");
                if (AddingPathsRejected != null)
                    AddingPathsRejected(paths, reason);
                App.Log("RaiseAddingPathsRejected: AddingPathsRejected() Leaved lock");
            }
            App.Log("RaiseAddingPathsRejected Leaved lock");
        }


        /// <summary>
        /// Returns false when no starter client could be created; otherwise closes the starter
        /// client and returns the service's reply.
        /// </summary>
        public bool SendCreateEraseNTService()
        {
            var starterServiceClient = WCFClientHelper.CreateSecureEraseStarterServiceClient();
            if (starterServiceClient != null)
            {
                var result = starterServiceClient.StartEraseService(WCFUri.AppUserName, WCFUri.SecureEraseNTServiceDropAgentClientId);
                starterServiceClient.Close();
                return result;
            }
            return false;
        }

        public void SendCloseEraseNTService()
        {
            // Like SendCreateEraseNTService but ignores the reply; does nothing when no starter
            // client is created.
            var starterServiceClient = WCFClientHelper.CreateSecureEraseStarterServiceClient();
            if (starterServiceClient != null)
            {
                starterServiceClient.CloseEraseService(WCFUri.AppUserName, WCFUri.SecureEraseNTServiceDropAgentClientId);
                starterServiceClient.Close();
            }
        }
    }
}
