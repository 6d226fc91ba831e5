namespace CleanMyPC.Common
{
    using RegistryCleaner;

    /// <summary>
    /// Keeps the books of one registry cleaning: how many errors were chosen, how many were fixed,
    /// and, when it ends, the settings' counts. The registry cleaner asks it before each fix.
    /// </summary>
    public class RegistryCleanedCountHelper : IRegFixController
    {
        private long wantedCount;
        private long cleanedCount;

        /// <summary>
        /// A cleaning starts only when errors are chosen.
        /// </summary>
        public bool ReportWantClean(long count)
        {
            this.wantedCount = count;
            this.cleanedCount = 0;
            return count > 0;
        }

        /// <summary>
        /// No more errors are fixed than were chosen.
        /// </summary>
        public bool ReportWantFixError()
        {
            return this.cleanedCount < this.wantedCount;
        }

        public void ReportCleanned(long count)
        {
            this.cleanedCount += count;
        }

        /// <summary>
        /// Records the count of this cleaning as the last and adds it to the total, whether the
        /// cleaning ran to its end (the free manual cleanup) or was stopped; returns it.
        /// </summary>
        public long ReportFinished(bool isManualCleanupForFree)
        {
            UserSettings settings = UserSettings.Current;
            settings.RegistryLastTimeCleaned = this.cleanedCount;
            settings.RegistryTotalCleaned += this.cleanedCount;
            settings.Save(true);
            return this.cleanedCount;
        }
    }
}
