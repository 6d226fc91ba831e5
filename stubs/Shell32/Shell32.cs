// Stand-in for the interop types of the Windows shell's COM library (Shell32), with only what
// SearchHelper's RecycleCleaner uses: a shell folder, its items and an item's path. The shell
// itself is a Windows host that can't be had here, so these are plain interfaces; the shell's
// objects that RecycleCleaner casts to them come from Shell.Application, which exists only on
// Windows.
using System.Collections;

namespace Shell32
{
    public interface Folder
    {
        FolderItems Items();
    }

    public interface FolderItems : IEnumerable
    {
    }

    public interface FolderItem2
    {
        string Path { get; }
    }
}
