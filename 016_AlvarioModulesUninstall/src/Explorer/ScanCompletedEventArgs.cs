using System;

namespace Alvario.Modules.Uninstall.Explorer
{
    /// <summary>
    /// Count of programs found; ShowAllItems is false when the registry scan is done and true once
    /// every program is shown in the list.
    /// </summary>
    public class ScanCompletedEventArgs : EventArgs
    {
        public ScanCompletedEventArgs(long count, bool showAllItems)
        {
            Count = count;
            ShowAllItems = showAllItems;
        }

        public long Count { get; }

        public bool ShowAllItems { get; }
    }
}
