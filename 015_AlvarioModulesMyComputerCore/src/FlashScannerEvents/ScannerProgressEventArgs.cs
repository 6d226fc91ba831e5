using System;

namespace Alvario.Modules.MyComputer.Core.FlashScannerEvents
{
    /// <summary>
    /// The path being scanned or cleaned.
    /// </summary>
    public class ScannerProgressEventArgs : EventArgs
    {
        public ScannerProgressEventArgs(string scannerMessage)
        {
            ScannerMessage = scannerMessage;
        }

        public string ScannerMessage { get; }
    }
}
