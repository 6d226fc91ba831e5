namespace CleanMyPC.Common
{
    public static class UpdateManager
    {
        /// <summary>
        /// Stored in place of an opt-out date when updates are checked automatically for good, so
        /// the reminder to turn them back on never fires.
        /// </summary>
        public const string MyTimeBomb = "MyTimeBomb";
    }
}
