namespace Alvario.Common.Uninstall.Data
{
    /// <summary>
    /// A row of the leftovers database, found by id or by name.
    /// </summary>
    public abstract class BaseEntity
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
