namespace Alvario.Infrastructure.MyComputer.FlashScanner.IgnoreList
{
    /// <summary>
    /// A language entry of the scanner's ignore list.
    /// </summary>
    public class LanguageIgnoreListItem
    {
        /// <summary>
        /// The language's two-letter ISO code.
        /// </summary>
        public string Name { get; set; }
    }
}
