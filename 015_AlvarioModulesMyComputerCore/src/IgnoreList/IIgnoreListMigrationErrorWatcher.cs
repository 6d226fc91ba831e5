namespace Alvario.Modules.MyComputer.Core.IgnoreList
{
    /// <summary>
    /// Tells the user once when the ignore list could not be read in.
    /// </summary>
    public interface IIgnoreListMigrationErrorWatcher
    {
        void AttachIgnoreListErrorWatching(IScannerIgnoreListController ignoreList);
    }
}
