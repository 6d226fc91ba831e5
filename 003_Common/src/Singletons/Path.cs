namespace Singletons
{
    /// <summary>
    /// Names of the fixed root items of a result tree.
    /// </summary>
    public static class Path
    {
        public static class PredefinedNames
        {
            public const string PermanentRoot = "PermanentRoot";
            public const string IPEmulRoot = "IPEmulRoot";
            public const string PermanentIPEmulRoot = "PermanentIPEmulRoot";
            public const string BridgeRoot = "BridgeRoot";
            public const string PermanentBridgeRoot = "PermanentBridgeRoot";
            public const string TagsRoot = "TagsRoot";
        }
    }
}
