namespace Alvario.Modules.MyComputer.Core
{
    /// <summary>
    /// What a category's paths belong to, such as the current user; it stands between the
    /// category and its paths in the full name and in the result tree.
    /// </summary>
    public class TrashDataSource
    {
        public string Name { get; set; }
        public string NameLocalizationKey { get; set; }
    }
}
