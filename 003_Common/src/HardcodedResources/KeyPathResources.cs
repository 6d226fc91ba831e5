namespace Common.HardcodedResources
{
    public static class KeyPathResources
    {
        /// <summary>
        /// What goes before a program key path under HKEY_LOCAL_MACHINE: nothing, the path is
        /// taken from the root of the hive.
        /// </summary>
        public const string LocalMachineKey = "";
    }
}
