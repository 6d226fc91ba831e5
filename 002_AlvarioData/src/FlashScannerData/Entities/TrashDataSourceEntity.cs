namespace Alvario.Data.FlashScannerData.Entities
{
    /// <summary>
    /// What a category's paths belong to, such as the current user or the system.
    /// </summary>
    public class TrashDataSourceEntity : FlashScannerDataEntity
    {
        public long TrashGroupId { get; set; }
        public string NameLocalizationKey { get; set; }
    }
}
