using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using CleanMyPC.Common;
using Common;
using Common.FileRemover;
using Common.SecureEraseNTServiceReference;

namespace CleanMyPCService.WCFServices.SecureErase
{
    /// <summary>
    /// The erase service of one drop agent, hosted by SecureEraseStarterService at the agent's own
    /// address: the agent registers its window and hands in the paths dropped on it, which the
    /// program's DeleteList checks and sizes; the erase shreds them with FullFileRemover at the
    /// settings' erase level, within the allowance the agent hands in, and empties the list.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SecureEraseNTService : ISecureEraseNTService
    {
        private readonly object filesLock = new object();
        private readonly PauseObject pauseObj = new PauseObject();

        private DeleteList files;
        private bool erasing;
        private volatile bool cancel;
        private FullFileRemover remover;
        private double reportedProgress;
        private ISecureEraseNTServiceCallback window;

        public SecureEraseNTService(DeleteList files)
        {
            this.files = files;
        }

        public bool RegisterWindow()
        {
            return RegisterWindow(OperationContext.Current.GetCallbackChannel<ISecureEraseNTServiceCallback>());
        }

        public bool RegisterWindow(ISecureEraseNTServiceCallback callback)
        {
            window = callback;
            return true;
        }

        public void CleanState()
        {
            lock (filesLock)
            {
                if (!erasing)
                    files = new DeleteList();
            }
        }

        /// <summary>
        /// Paths that exist neither as file nor as folder are reported missing; those the list
        /// refuses (the system's places, folders that can't be read) are reported denied; the rest
        /// join the list, and the window is told the list's size. Refused while an erase runs.
        /// </summary>
        public bool AddFilesOrDirectoriesToDelete(string[] paths)
        {
            string[] missing;
            string[] refused;
            long size;
            lock (filesLock)
            {
                if (erasing)
                    return false;

                missing = paths.Where(path => !File.Exists(path) && !Directory.Exists(path)).ToArray();
                int forbidden = files.Forbidden.Count;
                int accessDenied = files.ForbiddenAccessDenied.Count;
                files.AddRange(paths.Except(missing).Where(path => !files.ToDelete.ContainsKey(path)).ToList());
                files.AnalyzeNewItems();
                refused = files.Forbidden.Skip(forbidden).Concat(files.ForbiddenAccessDenied.Skip(accessDenied)).ToArray();
                size = files.TotalSize;
            }

            if (missing.Length > 0)
                CallWindow(callback => callback.ReportCannotEraseFiles(missing, false));
            if (refused.Length > 0)
                CallWindow(callback => callback.ReportCannotEraseFiles(refused, true));
            CallWindow(callback => callback.ReportFilesChangingFinished(size));
            return true;
        }

        public bool RemoveFilesOrDirectoriesToDelete(string[] paths)
        {
            long size;
            lock (filesLock)
            {
                if (erasing)
                    return false;

                foreach (string path in paths)
                {
                    if (files.ToDelete.TryGetValue(path, out long length))
                    {
                        files.ToDelete.Remove(path);
                        files.Remove(path);
                        files.TotalSize -= length;
                    }
                }
                files.LastAnalyzedCount = files.Count;
                size = files.TotalSize;
            }

            CallWindow(callback => callback.ReportFilesChangingFinished(size));
            return true;
        }

        /// <summary>
        /// Erases the listed paths on a worker thread; the window hears the progress and the
        /// result.
        /// </summary>
        public void EraseFiles(long availableSize)
        {
            Dictionary<string, long> toDelete;
            lock (filesLock)
            {
                if (erasing)
                    return;

                erasing = true;
                cancel = false;
                toDelete = new Dictionary<string, long>(files.ToDelete);
            }

            Thread erasingThread = new Thread(() => Erase(toDelete, availableSize));
            erasingThread.IsBackground = true;
            erasingThread.Name = "secure erase";
            erasingThread.Start();
        }

        public void PauseErase()
        {
            SetPause(true);
        }

        public void ResumeErase()
        {
            SetPause(false);
        }

        /// <summary>
        /// The path being shredded is finished; the erase stops before the next.
        /// </summary>
        public void CancelErase()
        {
            cancel = true;
            SetPause(false);
        }

        /// <summary>
        /// A custom action the starter service is asked for goes to the window.
        /// </summary>
        public void SendCommand(int command)
        {
            CallWindow(callback => callback.ExecuteCommand(command));
        }

        /// <summary>
        /// A path larger than what is left of the allowance is skipped (limitationDenied), a path
        /// not wholly erased counts as denied (securityDenied). A negative allowance, as the drop
        /// agent hands in, leaves it to the trial's own books, as the quick erase keeps them:
        /// unlimited once activated, and what is erased is booked against the trial.
        /// </summary>
        private void Erase(Dictionary<string, long> toDelete, long availableSize)
        {
            long total = Math.Max(1, toDelete.Values.Sum());
            long processedSize = 0;
            long cleanedSize = 0;
            int cleanedItems = 0;
            bool limitationDenied = false;
            bool securityDenied = false;
            reportedProgress = 0;
            try
            {
                CleanedSizeHelper trial = availableSize < 0 ? new CleanedSizeHelper() : null;
                if (trial != null)
                    availableSize = trial.GetAvailableSize();

                FullFileRemover.Method method = EraseMethod();
                foreach (KeyValuePair<string, long> item in toDelete)
                {
                    pauseObj.Resume.WaitOne();
                    if (cancel)
                        break;

                    if (item.Value > availableSize)
                    {
                        limitationDenied = true;
                    }
                    else
                    {
                        long doneBefore = processedSize;
                        remover = new FullFileRemover { FilePath = item.Key };
                        remover.ProgressTick += progress => ReportProgress((doneBefore + item.Value * progress / 100) * 100 / total);
                        try
                        {
                            if (remover.StartShredder(method))
                                cleanedItems++;
                            else
                                securityDenied = true;
                        }
                        catch
                        {
                            securityDenied = true;
                        }
                        cleanedSize += remover.CleanSize;
                        availableSize -= remover.CleanSize;
                    }
                    processedSize += item.Value;
                }

                if (trial != null)
                {
                    trial.ReportCleanned(cleanedSize);
                    trial.ReportFinished(false);
                }
            }
            catch (Exception e)
            {
                CleanMyPCService.Log("Secure erase: " + e.Message);
            }

            lock (filesLock)
            {
                files = new DeleteList();
                erasing = false;
            }
            CallWindow(callback => callback.ProgressChanged(100));
            CallWindow(callback => callback.CleanFinished(cleanedSize, cleanedItems, limitationDenied, securityDenied));
        }

        /// <summary>
        /// The erase level of the settings, 1 to 4; anything else erases once.
        /// </summary>
        private static FullFileRemover.Method EraseMethod()
        {
            try
            {
                int level = UserSettings.Current.AdvancedSecureEraseLevel;
                return level < 1 || level > 4 ? FullFileRemover.Method.Once : (FullFileRemover.Method)level;
            }
            catch
            {
                return FullFileRemover.Method.Once;
            }
        }

        private void SetPause(bool pause)
        {
            pauseObj.Pause = pause;
            FullFileRemover current = remover;
            if (current != null)
                current.PauseObj.Pause = pause;
        }

        /// <summary>
        /// Sent after a rise of at least half a percent.
        /// </summary>
        private void ReportProgress(double progress)
        {
            if (progress - reportedProgress < 0.5)
                return;

            reportedProgress = progress;
            CallWindow(callback => callback.ProgressChanged(progress));
        }

        /// <summary>
        /// A window that cannot be reached any more is dropped.
        /// </summary>
        private void CallWindow(Action<ISecureEraseNTServiceCallback> call)
        {
            ISecureEraseNTServiceCallback callback = window;
            if (callback == null)
                return;

            try
            {
                call(callback);
            }
            catch (Exception e)
            {
                CleanMyPCService.Log("Secure erase window unreachable: " + e.Message);
                if (window == callback)
                    window = null;
            }
        }
    }
}
