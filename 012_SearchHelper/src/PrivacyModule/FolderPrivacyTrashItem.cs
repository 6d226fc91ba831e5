/*
 * Holds a folder path and its last segment, taken with System.IO.Path.GetFileName, as an
 * IPrivacyTrashItem.
 */
using System.IO;

namespace SearchHelper.PrivacyModule;

public class FolderPrivacyTrashItem : IPrivacyTrashItem
{
    public string Path { get; }

    public string Name { get; }

    public FolderPrivacyTrashItem(string path)
    {
        Path = path;
        Name = System.IO.Path.GetFileName(path);
    }
}
