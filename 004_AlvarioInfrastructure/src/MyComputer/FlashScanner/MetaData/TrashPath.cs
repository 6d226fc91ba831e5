namespace Alvario.Infrastructure.MyComputer.FlashScanner.MetaData
{
    /// <summary>
    /// A folder that is searched for junk, with the key of the action taken on what is found.
    /// </summary>
    public class TrashPath
    {
        public string DirectoryPath { get; set; }
        public string ActionKey { get; set; }
    }
}
