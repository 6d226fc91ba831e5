/*
 * A list of strings with a copy method and a text form. Clone fills a fresh or supplied list with
 * new copies of every item. ToString puts one LangListFormat line per item between a leading and a
 * trailing EOL.
 */
namespace CleanMyPC.Common
{
    /// <summary>
    /// Список строк
    /// </summary>
    public class StringList : System.Collections.Generic.List<string>
    {
        public StringList() { }
        public StringList(int capacity) : base(capacity) { }
        public StringList(System.Collections.Generic.IEnumerable<string> collection) : base(collection) { }

        /// <summary>
        /// Полное копирование коллекции
        /// </summary>
        public StringList Clone(StringList newLangList = null)
        {
            // A supplied target list is reused, and whatever it held is cleared first. Otherwise a
            // new list with this list's count as capacity is made.
            if (newLangList == null)
            {
                newLangList = new StringList(this.Count);
            }
            // Запуск очистки списка
            newLangList.Clear();

            foreach (string stat in this)
            {
                // string.Copy returns a new string instance with the same characters. A null item
                // makes it throw ArgumentNullException, which ends the copy partway.
                newLangList.Add(string.Copy(stat));
            }

            return newLangList;
        }

        public override string ToString()
        {
            System.Text.StringBuilder strBuild = new System.Text.StringBuilder(Alvario.Common.ApplicationConstants.EOL);
            foreach (string stat in this)
            {
                strBuild.AppendFormat(Alvario.Common.ApplicationConstants.LangListFormat, stat);
            }

            strBuild.Append(Alvario.Common.ApplicationConstants.EOL);

            return strBuild.ToString();
        }

    } // StringList
} // namespace
