using System;
using System.Collections.Generic;
using System.Linq;

namespace Alvario.Data.UserListsData
{
    /// <summary>
    /// The entries the user excluded from the scans, each a "computer:group:path" string.
    /// </summary>
    public class BlackList : List<string>
    {
        public bool Contains(string entry, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return this.Any(item => string.Equals(item, entry, comparison));
        }
    }
}
