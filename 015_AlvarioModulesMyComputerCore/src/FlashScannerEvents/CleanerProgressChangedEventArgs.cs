namespace Alvario.Modules.MyComputer.Core.FlashScannerEvents
{
    /// <summary>
    /// Clean progress with the bytes removed by this step and by the whole clean so far.
    /// </summary>
    public class CleanerProgressChangedEventArgs : ProgressChangedEventArgs
    {
        public CleanerProgressChangedEventArgs(double progressValue, long currentSizeCleaned, long totalSizeCleaned) : base(progressValue)
        {
            CurrentSizeCleaned = currentSizeCleaned;
            TotalSizeCleaned = totalSizeCleaned;
        }

        public long CurrentSizeCleaned { get; }
        public long TotalSizeCleaned { get; }
    }
}
