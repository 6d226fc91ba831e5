using System;

namespace Alvario.Modules.MyComputer.Core.FlashScannerEvents
{
    /// <summary>
    /// Progress of a scan or clean in percent, from 0 to 100.
    /// </summary>
    public class ProgressChangedEventArgs : EventArgs
    {
        public ProgressChangedEventArgs(double progressValue)
        {
            ProgressValue = progressValue;
        }

        public double ProgressValue { get; }
    }
}
