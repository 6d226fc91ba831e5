/*
 * Holds a file path and its final name segment, taken with System.IO.Path.GetFileName, as an
 * IPrivacyTrashItem.
 */
using System.IO;

namespace SearchHelper.PrivacyModule;

public class FilePrivacyTrashItem : IPrivacyTrashItem
{
    public string Path { get; }

    public string Name { get; }

    public FilePrivacyTrashItem(string path)
    {
        Path = path;
        Name = System.IO.Path.GetFileName(path);
    }
}
