/*
 * Keeps a per-user total of found file sizes, and a list of such totals that can be deep-copied,
 * searched by user name and turned into text. ScanStatistic holds one name and one size.
 * ScanStatisticList matches entries by exact name. FindOrCreateByName appends a zero-sized entry
 * when no name matches, so repeated calls for one name return the same object. Clone fills a fresh
 * or supplied list with copies of every entry, so changing the copy leaves the original entries
 * alone.
 */
namespace CleanMyPC.Common
{
    /// <summary>
    /// Статистика сканирования для одного пользователя:
    /// 1. Общий размер найденных файлов
    /// 2. Имя пользователя
    /// </summary>
    public class ScanStatistic
    {
        private long foundSize;
        /// <summary>
        /// Starts as the shared NotEstablished constant until a name is set, so an entry that was
        /// never named matches lookups for that constant.
        /// </summary>
        private string userName = Alvario.Common.ApplicationConstants.NotEstablished;

        public ScanStatistic()
        {
        }

        /// <summary>
        /// Общий размер найденных файлов
        /// </summary>
        public long FoundSize
        {
            get
            {
                return foundSize;
            }
            set
            {
                foundSize = value;
            }
        }

        /// <summary>
        /// Имя пользователя, для которого ищутся временные файлы
        /// </summary>
        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value;
            }
        }

        #region info for runtime!
        /// <summary>
        /// Полное копирование
        /// </summary>
        public ScanStatistic Clone()
        {
            // The copy takes a long and an immutable string, so setting either property on the
            // clone afterwards never changes the original entry.
            return new ScanStatistic
            {
                FoundSize = this.FoundSize,
                UserName = this.UserName,
            };
        }

        #endregion

    } // ScanStatistic

    /// <summary>
    /// Список статистики сканирования по пользователям
    /// </summary>
    public class ScanStatisticList : System.Collections.Generic.List<ScanStatistic>
    {
        public ScanStatisticList() { }
        public ScanStatisticList(int capacity) : base(capacity) { }
        public ScanStatisticList(System.Collections.Generic.IEnumerable<ScanStatistic> collection) : base(collection) { }

        /// <summary>
        /// Полное копирование коллекции
        /// </summary>
        public ScanStatisticList Clone(ScanStatisticList newStatList = null)
        {
            // A supplied list is reused as the target, and its previous contents are discarded by
            // the Clear below. Without one, a new list with this list's count as its capacity is
            // created.
            if (newStatList == null)
            {
                newStatList = new ScanStatisticList(this.Count);
            }
            // Запуск очистки списка
            newStatList.Clear();

            foreach (ScanStatistic stat in this)
            {
                newStatList.Add(stat.Clone());
            }

            return newStatList;
        }

        public override string ToString()
        {
            // The text starts and ends with EOL, with one StatFileFormat line per entry in
            // between. The user name is argument 0 and the size is argument 1. An empty list
            // yields just the two EOLs.
            System.Text.StringBuilder strBuild = new System.Text.StringBuilder(Alvario.Common.ApplicationConstants.EOL);
            foreach (ScanStatistic stat in this)
            {
                strBuild.AppendFormat(Alvario.Common.ApplicationConstants.StatFileFormat, stat.UserName, stat.FoundSize);
            }

            strBuild.Append(Alvario.Common.ApplicationConstants.EOL);

            return strBuild.ToString();
        }

        /// <summary>
        /// Найти по имени пользователя
        /// </summary>
        public ScanStatistic FindByName(string userName)
        {
            // Linear search using ordinal, case-sensitive string equality. The first matching
            // entry wins, and null comes back when no entry has this name.
            foreach (ScanStatistic stat in this)
            {
                if (stat.UserName == userName)
                {
                    return stat;
                }
            }

            return null;
        }

        /// <summary>
        /// Найти по имени пользователя или вернуть как новую
        /// </summary>
        public ScanStatistic FindOrCreateByName(string userName)
        {
            foreach (ScanStatistic stat in this)
            {
                if (stat.UserName == userName)
                {
                    return stat;
                }
            }
            // Reached only when no entry matches. The new entry starts at size 0 and is appended
            // before being returned, so a caller can add to FoundSize on the result and the list
            // sees it.
            ScanStatistic newStat = new ScanStatistic
            {
                UserName = userName,
                FoundSize = 0,
            };

            this.Add(newStat);
            return newStat;
        }

    } // ScanStatisticList
} // namespace
