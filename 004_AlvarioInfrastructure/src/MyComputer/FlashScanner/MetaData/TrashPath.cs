namespace Alvario.Infrastructure.MyComputer.FlashScanner.MetaData
{
    /// <summary>
    /// A folder that is searched for junk, the pattern its files are matched by, and the key of the
    /// action taken on what is found.
    /// </summary>
    public class TrashPath
    {
        public string DirectoryPath { get; set; }
        public string SearchPattern { get; set; }
        public string ActionKey { get; set; }
    }
}
