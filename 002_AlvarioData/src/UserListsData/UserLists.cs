using System;
using System.Collections.Generic;
using Common;

namespace Alvario.Data.UserListsData
{
    /// <summary>
    /// Lists the user keeps between runs, saved as XML at PathToSave and read in on first use.
    /// </summary>
    public class UserLists : XmlParser<UserLists>
    {
        private static readonly object CurrentLock = new object();
        private static UserLists current;

        public static string PathToSave { get; set; } =
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\SelbeTo\CleanMyPC\userlists.xml";

        public static UserLists Current
        {
            get
            {
                lock (CurrentLock)
                {
                    return current ??= XmlParser<UserLists>.GetObject(PathToSave) ?? new UserLists();
                }
            }
        }

        /// <summary>
        /// The privacy records the user unchecked, so they stay unchecked in later runs.
        /// </summary>
        public CheckedRecordsList CheckedRecordsList { get; set; } = new CheckedRecordsList();

        /// <summary>
        /// The scan entries the user excluded.
        /// </summary>
        public BlackList BlackList { get; set; } = new BlackList();

        /// <summary>
        /// The removable drives the user excluded from the automatic clean-up.
        /// </summary>
        public List<ListEntry> FlashList { get; set; } = new List<ListEntry>();
    }
}
