/*
 * Tracks how many actions each cleaner performed, keyed by cleaner name. CleanerStatistic holds
 * one name and count pair, and CleanerStatisticList collects these pairs. FindOrCreateByName
 * returns the existing entry for a name or appends a new zero-count one, so callers can add to
 * counts by name. Clone makes a copy whose entries are independent of the source, and ToString
 * renders the list as bracketed text.
 */
using System.Collections.Generic;
using System.Text;
using SearchHelper;

namespace CleanMyPC.Common
{
    /// <summary>
    /// Collect cleaner statistics
    /// </summary>
    public class CleanerStatistic
    {
        // -+-+-+-+-+-+-+-+-+-+- Fields -+-+-+-+-+-+-+-+-+-+-+- \\
        #region Fields

        private string cleanerName = Rsx.id_cleaner_not_found;
        /// <summary>
        /// Starts at 0; a new instance also starts with the resource text Rsx.id_cleaner_not_found
        /// as its name until CleanerName is set.
        /// </summary>
        private int actionsCount;
        #endregion

        // -+-+-+-+-+-+-+-+-+-+- Properties -+-+-+-+-+-+-+-+-+-+-+- \\
        #region Properties

        /// <summary>
        /// Get count removed items during last scanning
        /// </summary>
        public int ActionsCount
        {
            get { return actionsCount; }
            set { actionsCount = value; }
        }
        /// <summary>
        /// Get name of cleaner
        /// </summary>
        public string CleanerName
        {
            get { return cleanerName; }
            set { cleanerName = value; }
        }

        #endregion

        // -+-+-+-+-+-+-+-+-+-+- Public Methods -+-+-+-+-+-+-+-+-+-+-+- \\
        #region Public Methods

        public CleanerStatistic Clone()
        {
            // Both fields are copied by value. The name string is shared, but strings are
            // immutable, so later changes to either copy's count or name do not affect the other.
            CleanerStatistic clone = new CleanerStatistic()
            {
                ActionsCount = ActionsCount, 
                CleanerName = CleanerName
            };

            return clone;
        }

        #endregion

    }

    /// <summary>
    /// Nothing here prevents two entries with the same name when Add is called directly; only
    /// FindOrCreateByName avoids adding a second entry for a name.
    /// </summary>
    public class CleanerStatisticList : List<CleanerStatistic>
    {
        // -+-+-+-+-+-+-+-+-+-+- Constructors -+-+-+-+-+-+-+-+-+-+-+- \\
        #region Constructors

        public CleanerStatisticList()
        {
        }

        public CleanerStatisticList(int capacity) : base(capacity)
        {
        }

        public CleanerStatisticList(IEnumerable<CleanerStatistic> collection) : base(collection)
        {
        }

        #endregion

        // -+-+-+-+-+-+-+-+-+-+- Public Methods -+-+-+-+-+-+-+-+-+-+-+- \\
        #region Public Methods

        public CleanerStatisticList Clone(CleanerStatisticList newStatList = null)
        {
            // When a target list is passed in, it is reused: its old contents are cleared, then
            // refilled. Passing this list itself would leave it empty, because Clear runs before
            // the copy loop.
            var clone = newStatList ?? new CleanerStatisticList(Count);

            clone.Clear();

            foreach (var currentStatistic in this)
            {
                // Each entry is cloned, so count changes made through the copy never reach this
                // list's entries.
                clone.Add(currentStatistic.Clone());
            }
            return clone;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder("[{");

            foreach (CleanerStatistic cleanerStatistic in this)
            {
                // Entries are appended one after another with no separator, and the count is
                // quoted. For example, entries ("A", 3) and ("B", 1) give [{"A": "3""B": "1"}].
                builder.AppendFormat(@"""{0}"": ""{1}""", cleanerStatistic.CleanerName, cleanerStatistic.ActionsCount);
            }

            builder.Append(@"}]");

            return builder.ToString();
        }


        /// <summary>
        /// Find CleanerStatistics instance in this collection by cleaner name
        /// </summary>
        /// <param name="cleanerName"></param>
        /// <returns>
        /// CleanerStatistic if found
        /// or null if not exist
        /// </returns>
        public CleanerStatistic FindByName(string cleanerName)
        {
            foreach (var statistic in this)
            {
                // Compares names with ordinal, case-sensitive ==. Returns the first match, so on
                // duplicate names the later entries are never found.
                if (statistic.CleanerName == cleanerName)
                    return statistic;
            }
            return null;
        }

        /// <summary>
        /// Get instance from collection.
        /// If not exist create new instance and add it in collection
        /// </summary>
        /// <param name="cleanerName">name of cleaner</param>
        /// <returns>CleanerStatistic</returns>
        public CleanerStatistic FindOrCreateByName(string cleanerName)
        {
            foreach (var statistic in this)
            {
                if (statistic.CleanerName == cleanerName)
                    return statistic;
            }
            // Appended at the end with a count of 0, so a later search for the same name returns
            // this instance.
            var newStatistic = new CleanerStatistic()
            {
                CleanerName = cleanerName,
                ActionsCount = 0
            };
            Add(newStatistic);

            return newStatistic;
        }


        #endregion
    }
}
