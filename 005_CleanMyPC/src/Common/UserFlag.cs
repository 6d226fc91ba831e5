/*
 * Keeps one boolean per user name, plus a list of them with copying, text output and lookups by
 * exact name. FindOrCreateByName appends an entry set to false when the name is missing.
 * ValueByName only reads, and it answers false both for a missing name and for a stored false, so
 * the two cases cannot be told apart through it. Clone gives independent copies of every entry, so
 * changes to the copy leave the original flags alone.
 */
namespace CleanMyPC.Common
{
    /// <summary>
    /// Флаг, привязанный к имени пользователя
    /// </summary>
    public class UserFlag
    {
        private bool flag = false;
        /// <summary>
        /// Defaults to the NotEstablished constant, the same starting name ScanStatistic uses, so
        /// an unnamed flag matches lookups for that constant.
        /// </summary>
        private string userName = Alvario.Common.ApplicationConstants.NotEstablished;

        public UserFlag()
        {
        }

        /// <summary>
        /// Флаг
        /// </summary>
        public bool Flag
        {
            get
            {
                return flag;
            }
            set
            {
                flag = value;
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
        public UserFlag Clone()
        {
            // Both values are a bool and an immutable string, so the copy shares nothing that a
            // later property set on either object could change.
            return new UserFlag
            {
                UserName = this.UserName,
                Flag = this.Flag,
            };
        }

        #endregion

    } // UserFlag

    /// <summary>
    /// Список флагов пользователей
    /// </summary>
    public class UserFlagsList : System.Collections.Generic.List<UserFlag>
    {
        public UserFlagsList() { }
        public UserFlagsList(int capacity) : base(capacity) { }
        public UserFlagsList(System.Collections.Generic.IEnumerable<UserFlag> collection) : base(collection) { }

        /// <summary>
        /// Полное копирование коллекции
        /// </summary>
        public UserFlagsList Clone(UserFlagsList newLangList = null)
        {
            // A supplied target list is cleared and refilled, so its earlier entries are lost.
            // Otherwise a new one with this list's count as its capacity is created.
            if (newLangList == null)
            {
                newLangList = new UserFlagsList(this.Count);
            }
            // Запуск очистки списка
            newLangList.Clear();

            foreach (UserFlag stat in this)
            {
                newLangList.Add(stat.Clone());
            }

            return newLangList;
        }

        public override string ToString()
        {
            // Between a leading and a trailing EOL, each entry is formatted with
            // StatFileFormatFlags, using the name as argument 0 and the bool as argument 1. An
            // empty list produces only the two EOLs.
            System.Text.StringBuilder strBuild = new System.Text.StringBuilder(Alvario.Common.ApplicationConstants.EOL);
            foreach (UserFlag stat in this)
            {
                strBuild.AppendFormat(Alvario.Common.ApplicationConstants.StatFileFormatFlags, stat.UserName, stat.Flag);
            }

            strBuild.Append(Alvario.Common.ApplicationConstants.EOL);

            return strBuild.ToString();
        }

        /// <summary>
        /// Найти по имени пользователя
        /// </summary>
        public UserFlag FindByName(string userName)
        {
            // The first entry whose name is equal by ordinal, case-sensitive comparison is
            // returned, and null when none matches. Duplicate names therefore hide every later
            // entry.
            foreach (UserFlag stat in this)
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
        public UserFlag FindOrCreateByName(string userName)
        {
            foreach (UserFlag stat in this)
            {
                if (stat.UserName == userName)
                {
                    return stat;
                }
            }
            // Reached only on a miss. The new entry starts with Flag false and is appended, so
            // later lookups for this name return this same object.
            UserFlag newStat = new UserFlag
            {
                UserName = userName,
                Flag = false,
            };

            this.Add(newStat);
            return newStat;
        }

        /// <summary>
        /// Значение флага по имени пользователя
        /// </summary>
        public bool ValueByName(string userName)
        {
            // Returns the first matching entry's flag without adding anything to the list. Both a
            // missing name and a null list entry would differ here, but a missing name simply
            // yields false.
            foreach (UserFlag stat in this)
            {
                if (stat.UserName == userName)
                {
                    return stat.Flag;
                }
            }

            return false;
        }

    } 
} // namespace
