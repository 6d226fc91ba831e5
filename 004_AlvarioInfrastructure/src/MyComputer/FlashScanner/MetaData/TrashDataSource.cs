namespace Alvario.Infrastructure.MyComputer.FlashScanner.MetaData
{
    /// <summary>
    /// A source of junk within a category, such as one browser's cache, named for display.
    /// </summary>
    public class TrashDataSource
    {
        public string Name { get; set; }
        public string NameLocalizationKey { get; set; }
    }
}
