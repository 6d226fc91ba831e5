namespace CleanMyPC.Common
{
    using System;
    using TrialConstants = Alvario.Common.ApplicationConstants.TrialConstants;

    /// <summary>
    /// Keeps the books of one cleaning measured in bytes (shredding, extensions, the automatic
    /// cleanups) against the trial's size allowance: while the program is not activated, all the
    /// trial's cleanings together may clean up to that allowance, counted in the activation
    /// framework's storage. What is cleaned is added to the program's totals when it finishes.
    /// </summary>
    public class CleanedSizeHelper
    {
        /// <summary>
        /// Bytes cleaned so far in this cleaning.
        /// </summary>
        public long cleanedSize;

        private long expectedSize;
        private bool ignoreLimit;

        /// <summary>
        /// Bytes the trial may still clean; unlimited once activated, none when the framework's
        /// storage can't be read.
        /// </summary>
        public long GetAvailableSize()
        {
            if (ActivationApp.IsActivated)
            {
                return long.MaxValue;
            }

            Tuple<string, int> used = TrialStorage.Add(TrialConstants.KeyCleanMyComputer, 0);
            if (used == null || used.Item2 < 0)
            {
                return 0;
            }

            return Math.Max(0, UnlockWindowsHelper.Current.SizeCleanMyComputerB - used.Item2 * 1024L - this.cleanedSize);
        }

        /// <summary>
        /// Whether a cleaning of that size may start: all of it must fit the allowance, or with
        /// cuttedExpectation any part of it. ignoreLimit lets it start whatever the allowance.
        /// </summary>
        public bool ReportWantClean(long size, bool cuttedExpectation = false, bool ignoreLimit = false)
        {
            this.expectedSize = size;
            this.ignoreLimit = ignoreLimit;
            if (ignoreLimit)
            {
                return true;
            }

            long available = GetAvailableSize();
            return cuttedExpectation ? available > 0 : size <= available;
        }

        /// <summary>
        /// Whether a file of that size may still be removed in this cleaning.
        /// </summary>
        public bool ReportWantDeleteFile(long size)
        {
            return this.ignoreLimit || size <= GetAvailableSize();
        }

        public void ReportCleanned(long size)
        {
            this.cleanedSize += size;
        }

        /// <summary>
        /// Ends the cleaning: what it cleaned (with cuttedExpectation no more than was announced)
        /// is counted against the trial and added to the settings' totals, and returned.
        /// </summary>
        public long ReportFinished(bool cuttedExpectation = true)
        {
            long result = cuttedExpectation ? Math.Min(this.cleanedSize, this.expectedSize) : this.cleanedSize;
            if (!this.ignoreLimit && !ActivationApp.IsActivated)
            {
                UnlockWindowsHelper.Current.MyComputerUpdateValue(result);
            }

            UserSettings settings = UserSettings.Current;
            settings.LastTimeCleaned = result;
            settings.TotalCleaned += result;
            settings.Save(true);
            return result;
        }
    }
}
