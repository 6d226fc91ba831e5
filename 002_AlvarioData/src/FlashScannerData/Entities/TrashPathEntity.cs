namespace Alvario.Data.FlashScannerData.Entities
{
    /// <summary>
    /// A folder to scan: DirectoryPath may hold environment variables, SearchPattern is a file
    /// mask and ActionKey says which files under the folder are junk.
    /// </summary>
    public class TrashPathEntity : FlashScannerDataEntity
    {
        public long TrashDataSourceId { get; set; }
        public string DirectoryPath { get; set; }
        public string SearchPattern { get; set; }
        public string ActionKey { get; set; }
    }
}
