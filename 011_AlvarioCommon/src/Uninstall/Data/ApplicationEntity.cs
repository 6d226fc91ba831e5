namespace Alvario.Common.Uninstall.Data
{
    /// <summary>
    /// An application known to the leftovers database.
    /// </summary>
    public class ApplicationEntity : BaseEntity
    {
    }
}
