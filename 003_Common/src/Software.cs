namespace Common
{
    public static class Software
    {
        /// <summary>
        /// The program's key under HKEY_LOCAL_MACHINE.
        /// </summary>
        public const string RegistryKeyProgrammi = @"Software\ZenmeLio\CleanMyPC";
    }
}
