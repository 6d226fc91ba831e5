/*
 * Holds a file path and size as an immutable record. Alongside it is a comparer that treats two
 * records as equal when their full paths match ignoring case.
 */
using System;
using System.Collections.Generic;

namespace Alvario.Modules.MyComputer.Core.ResultModels.FileResultModel
{
    public class FileModel
    {
        public FileModel(string fullName, long size)
        {
            FullName = fullName;
            Size = size;
        }
        public string FullName { get; }
        public long Size { get; }
    }

    public class FileModelByFullNameEqualityComparer : IEqualityComparer<FileModel>
    {
        public bool Equals(FileModel? x, FileModel? y)
        {
            // Either side being null counts as unequal, even when both are null.
            if (x == null || y == null) { return false; }
            if (string.IsNullOrEmpty(x.FullName) || string.IsNullOrEmpty(x.FullName)) { return false; }
            return x.FullName.Equals(y.FullName, StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(FileModel obj)
        {
            if (obj == null) { throw new ArgumentException($"{nameof(obj)} could not be null", nameof(obj)); }
            // Hashes with the same case-insensitive ordinal rule that Equals uses, so paths
            // differing only in case hash alike.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(obj.FullName);
        }
    }
}
