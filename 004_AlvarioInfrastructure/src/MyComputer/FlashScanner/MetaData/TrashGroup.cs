using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.Interface;

namespace Alvario.Infrastructure.MyComputer.FlashScanner.MetaData
{
    /// <summary>
    /// A category of junk, such as a browser's caches; Parent is the category it belongs to, null
    /// at the top.
    /// </summary>
    public class TrashGroup : ITrashItem
    {
        public string TrashKey { get; set; }
        public string Name { get; set; }
        public string NameLocalizationKey { get; set; }
        public string Description { get; set; }
        public string DescriptionLocalizationKey { get; set; }
        public string IconData { get; set; }
        public TrashGroup Parent { get; set; }
    }
}
