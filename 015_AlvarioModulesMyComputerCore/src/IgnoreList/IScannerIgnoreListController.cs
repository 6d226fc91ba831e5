using System;
using System.Collections.Generic;

namespace Alvario.Modules.MyComputer.Core.IgnoreList
{
    /// <summary>
    /// The items the user keeps out of later scans: a category key, a scanned folder or an entry
    /// found under it.
    /// </summary>
    public interface IScannerIgnoreListController
    {
        /// <summary>
        /// Raised when the stored list could not be read in; the list then starts empty.
        /// </summary>
        event EventHandler MigrationErrorOccurred;

        void Add(string item);

        void Remove(string item);

        bool IsIgnored(string item);

        /// <summary>
        /// The items as the list holds them now.
        /// </summary>
        IReadOnlyCollection<string> Items { get; }
    }
}
