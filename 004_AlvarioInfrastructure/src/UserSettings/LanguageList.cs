using System.Collections.Generic;

namespace Alvario.Infrastructure.UserSettings
{
    /// <summary>
    /// The languages kept in the user settings.
    /// </summary>
    public class LanguageList : List<string>
    {
        public LanguageList() { }
        public LanguageList(int capacity) : base(capacity) { }
        public LanguageList(IEnumerable<string> collection) : base(collection) { }

        /// <summary>
        /// Copies the entries into the given list, emptied first, or into a new one; the settings
        /// clone calls it with null.
        /// </summary>
        public LanguageList Clone(LanguageList newLangList = null)
        {
            LanguageList clone = newLangList ?? new LanguageList(Count);
            clone.Clear();
            clone.AddRange(this);
            return clone;
        }
    }
}
