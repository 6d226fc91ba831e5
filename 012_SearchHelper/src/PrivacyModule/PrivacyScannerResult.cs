/*
 * Keeps a running count and size total. Subclasses add or subtract another result's totals through
 * the protected methods. Adding a result with Count 2 and Size 50 to totals of 3 and 100 gives 5
 * and 150. Removing it again restores 3 and 100.
 */
using System;

namespace SearchHelper.PrivacyModule
{
    public class PrivacyScannerResult
    {
        public PrivacyScannerResult()
        {
        }

        public long Count { get; protected set; }

        public long Size { get; protected set; }

        protected void AddScannerResultItem(PrivacyScannerResult scannerResultItem)
        {
            if (scannerResultItem == null)
            {
                // A null argument throws ArgumentException naming the parameter, and both totals
                // stay unchanged.
                throw new ArgumentException("Value was null.", "scannerResultItem");
            }

            Count += scannerResultItem.Count;
            Size += scannerResultItem.Size;
        }

        protected void RemoveScannerResultItem(PrivacyScannerResult scannerResultItem)
        {
            if (scannerResultItem == null)
            {
                throw new ArgumentException("Value was null.", "scannerResultItem");
            }

            Count -= scannerResultItem.Count;
            Size -= scannerResultItem.Size;
        }
    }
}
