namespace Alvario.Common.Uninstall.Data
{
    /// <summary>
    /// A leftover (file, folder or registry entry) of the application it belongs to.
    /// </summary>
    public class ApplicationDataEntity : BaseEntity
    {
        public string ApplicationName { get; set; }
    }
}
