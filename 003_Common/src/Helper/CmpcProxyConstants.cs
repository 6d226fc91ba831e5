namespace Common.Helper
{
    public static class CmpcProxyConstants
    {
        /// <summary>
        /// The single-instance id an elevated helper instance of the program answers with, so other
        /// instances can tell it from a normal one ("CleanMyPC").
        /// </summary>
        public const string AdminProxyId = "CleanMyPCAdminProxy";
    }
}
