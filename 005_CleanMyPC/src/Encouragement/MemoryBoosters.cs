namespace CleanMyPC.Encouragement
{
    /// <summary>
    /// Names of the memory boosters the program knows by their icon.
    /// </summary>
    public static class MemoryBoosters
    {
        public const string Maximus = "Maximus";
        public const string Fanatical = "Fanatical";
        public const string Memory = "Memory";
        public const string Cleaner = "Cleaner";
        public const string Insane = "Insane";
        public const string Tabs = "Tabs";
        public const string Optimizer = "Optimizer";
    }
}
