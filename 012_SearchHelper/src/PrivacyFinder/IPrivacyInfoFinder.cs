using SearchHelper.ExtensionModule.Finders;
using System;
using System.Collections.ObjectModel;
using System.Threading;

namespace SearchHelper.PrivacyFinder
{
    /// <summary>
    /// A per-browser source of private data records. Clean times are tracked separately for each
    /// PrivacyInfoType.
    /// </summary>
    public interface IPrivacyInfoFinder
    {
        string Name { get; }
        string VersionBrowser { get; }
        /// <summary>
        /// Nullable, so a third, indeterminate state is possible alongside full and partial
        /// deletion.
        /// </summary>
        bool? FullDelete { get; set; }
        bool HasNotEmptyRecords { get; }
        int SafetyLevel { get; set; }
        PrivacyDataController Parent { get; set; }

        void FindPrivacyInfo(CancellationToken cancellationToken);
        /// <summary>
        /// This overload limits the search to the given categories. The other overload has no such
        /// filter.
        /// </summary>
        void FindPrivacyInfo(CancellationToken cancellationToken, PrivacyInfoType[] types);
        ObservableCollection<PrivacyInfoRecord> Records { get; }
        void SetLastCleanedTime(PrivacyInfoType type);
        /// <summary>
        /// Null is returned when that category has no recorded clean time.
        /// </summary>
        DateTime? GetLastCleanTime(PrivacyInfoType type);
        ExtensionHolder GetHolderProgram();
    }
}
