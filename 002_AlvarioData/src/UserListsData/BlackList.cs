using System;
using System.Collections.Generic;
using System.Linq;

namespace Alvario.Data.UserListsData
{
    /// <summary>
    /// What the user excluded from the junk scan, one key a record ("computer:section:…:path").
    /// </summary>
    public class BlackList
    {
        public List<string> Records { get; set; } = new List<string>();

        public bool Contains(string record, bool ignoreCase)
        {
            return Records.Contains(record, ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
        }
    }
}
