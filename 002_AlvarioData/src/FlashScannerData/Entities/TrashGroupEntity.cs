namespace Alvario.Data.FlashScannerData.Entities
{
    /// <summary>
    /// A junk category such as caches or logs; ParentId is null for a top-level category.
    /// </summary>
    public class TrashGroupEntity : FlashScannerDataEntity
    {
        public long? ParentId { get; set; }
        public string TrashKey { get; set; }
        public string NameLocalizationKey { get; set; }
        public string Description { get; set; }
        public string DescriptionLocalizationKey { get; set; }
        public string IconData { get; set; }
    }
}
