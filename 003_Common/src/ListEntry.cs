using System;

namespace Common
{
    /// <summary>
    /// An entry of a user list, e.g. a drive in the list of flash drives; entries with the same
    /// path, in any case, are equal.
    /// </summary>
    public class ListEntry
    {
        public string DisplayPath { get; set; }

        public override bool Equals(object obj)
        {
            return obj is ListEntry other && string.Equals(DisplayPath, other.DisplayPath, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return DisplayPath == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(DisplayPath);
        }
    }
}
