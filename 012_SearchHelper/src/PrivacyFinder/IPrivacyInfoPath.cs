
namespace SearchHelper.PrivacyFinder
{
    /// <summary>
    /// How a path is processed: a recursive file search, a single direct file, or a registry
    /// location.
    /// </summary>
    public enum InfoPathType
    {
        FileRecursive,
        FileDirect,
        Registry
    }
}

namespace SearchHelper.PrivacyFinder.PrivacyPath
{
    public delegate void ExecInfoPathAction();
    /// <summary>
    /// A single location to clean. NeedsToBeDeleted marks it for the next Remove pass.
    /// </summary>
    public interface IInfoPath
    {
        bool NeedsToBeDeleted { get; set; }
        string Pattern { get; }
        void Remove();
    }
}
