namespace CleanMyPC.Common
{
    /// <summary>
    /// Texts of the cleaner statistics.
    /// </summary>
    public static class Rsx
    {
        /// <summary>
        /// The name of a statistics entry whose cleaner has not been named.
        /// </summary>
        public const string id_cleaner_not_found = "Cleaner not found";
    }
}
