namespace Alvario.Data.FlashScannerData.Entities
{
    /// <summary>
    /// A row of the junk-definition database: every table has an id and a name.
    /// </summary>
    public abstract class FlashScannerDataEntity
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }
}
