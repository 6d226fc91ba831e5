/*
 * Holds one privacy record: an application name and info type with their search patterns, which
 * are fixed at construction, plus a checked flag that view models change later.
 */
using SearchHelper.PrivacyFinder;
using System.Collections.Generic;

namespace SearchHelper.PrivacyModule
{
    public class PrivacyEntityRecord : IPrivacyEntityRecord
    {
        #region Properties

        /// <summary>
        /// The constructor always assigns this property, so the default of true is replaced by
        /// whatever is passed in, including null.
        /// </summary>
        public bool? IsChecked { get; set; } = true;

        #endregion

        #region Constructors

        public PrivacyEntityRecord(string applicationName, PrivacyInfoType infoType, bool? isChecked, List<PrivacySearchPattern> searchPatterns)
        {
            this.ApplicationName = applicationName;
            this.InfoType = infoType;
            this.IsChecked = isChecked;
            this.SearchPatterns = searchPatterns;
        }

        #endregion

        #region IPrivacyEntityRecord

        public string ApplicationName { get; }

        public PrivacyInfoType InfoType { get; }

        /// <summary>
        /// Only the reference is get-only; the list itself can still be changed by whoever holds
        /// it.
        /// </summary>
        public List<PrivacySearchPattern> SearchPatterns { get; }

        #endregion
    }
}
