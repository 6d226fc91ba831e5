namespace SearchHelper.PrivacyModule;

/// <summary>
/// A registry key found by the privacy scan, given with its hive; Name is its last key.
/// </summary>
public class RegistryPrivacyTrashItem : IPrivacyTrashItem
{
    public string Path { get; }

    public string Name { get; }

    public RegistryPrivacyTrashItem(string path)
    {
        Path = path;
        Name = path.Substring(path.LastIndexOf('\\') + 1);
    }
}
