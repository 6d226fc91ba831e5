using System;

namespace Alvario.Modules.MyComputer.Core.ResultModels
{
    /// <summary>
    /// A node of the scan result with the number of files and bytes found under it; a holder's
    /// totals grow as its children are added.
    /// </summary>
    public abstract class ScannerResultItem
    {
        public long Count { get; protected set; }

        public long Size { get; protected set; }

        protected void AddScannerResultItem(ScannerResultItem scannerResultItem)
        {
            if (scannerResultItem == null)
            {
                throw new ArgumentNullException(nameof(scannerResultItem));
            }

            Count += scannerResultItem.Count;
            Size += scannerResultItem.Size;
        }

        protected void RemoveScannerResultItem(ScannerResultItem scannerResultItem)
        {
            if (scannerResultItem == null)
            {
                throw new ArgumentNullException(nameof(scannerResultItem));
            }

            Count -= scannerResultItem.Count;
            Size -= scannerResultItem.Size;
        }
    }
}
