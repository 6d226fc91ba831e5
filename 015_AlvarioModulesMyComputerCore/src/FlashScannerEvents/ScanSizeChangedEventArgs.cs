using System;

namespace Alvario.Modules.MyComputer.Core.FlashScannerEvents
{
    /// <summary>
    /// The bytes of junk found so far.
    /// </summary>
    public class ScanSizeChangedEventArgs : EventArgs
    {
        public ScanSizeChangedEventArgs(long size)
        {
            Size = size;
        }

        public long Size { get; }
    }
}
