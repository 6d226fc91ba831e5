namespace SearchHelper
{
    /// <summary>
    /// The helper's resource strings.
    /// </summary>
    public static class Rsx
    {
        public const string id_cleaner_not_found = "Cleaner not found";
    }
}
