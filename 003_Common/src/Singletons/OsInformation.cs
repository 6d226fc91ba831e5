using System;
using System.Collections.Generic;

namespace Singletons
{
    /// <summary>
    /// Facts about this installation that the cleaners consult.
    /// </summary>
    public class OsInformation
    {
        public static OsInformation Instance { get; } = new OsInformation();

        private OsInformation()
        {
        }

        /// <summary>
        /// Text that a finding must not contain to be reported: the program's own folder, so
        /// nothing the program itself needs is ever offered for removal.
        /// </summary>
        public List<string> GetUrgentBlacklist()
        {
            return new List<string> { AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') };
        }
    }
}
