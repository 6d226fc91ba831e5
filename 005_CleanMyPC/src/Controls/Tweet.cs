namespace CleanMyPC.Controls
{
    /// <summary>
    /// One tweet of the feed: its text, the account that wrote it and the link it opens.
    /// </summary>
    public class Tweet
    {
        public string Text { get; set; }

        public string Name { get; set; }

        public string Link { get; set; }
    }
}
