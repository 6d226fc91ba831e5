using SearchHelper.PrivacyModule;

namespace SearchHelper.PrivacyModule
{
    /// <summary>
    /// A program whose private data is searched. It is identified by display name, process name and
    /// install folder.
    /// </summary>
    public interface IPrivacyEntity
    {
        string Name { get; }
        string ProcessName { get; }
        string InstallLocation { get; }
    }
    public enum PrivacySearchPatternType
    {
        Path,
        Registry
    }
    /// <summary>
    /// IsChecked is nullable so that a parent can show a mixed state when only some children are
    /// selected.
    /// </summary>
    public interface IPrivacyEntityRecord
    {
        bool? IsChecked { get; set; }
    }
    public interface IPrivacyTrashItem
    {
        string Name { get; }
        string Path { get; }
    }
}
