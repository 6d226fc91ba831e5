namespace Common.Helper
{
    public static class CmpcProxyConstants
    {
        /// <summary>
        /// The single-instance id the running (elevated) main copy answers with, Program's id, so a
        /// later start finds it and hands its arguments on.
        /// </summary>
        public const string AdminProxyId = "CleanMyPC";
    }
}
