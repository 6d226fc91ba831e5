using System;
using Common;

namespace Alvario.Data.UserListsData
{
    /// <summary>
    /// Lists the user keeps between runs, saved as XML at PathToSave and read in on first use.
    /// </summary>
    public class UserLists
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
        /// What the user excluded from the junk scan.
        /// </summary>
        public BlackList BlackList { get; set; } = new BlackList();
    }
}
