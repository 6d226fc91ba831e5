namespace NativeInterop
{
    /// <summary>
    /// The same hidden string table under the name some callers use; it reads through
    /// Singletons.StringTable and likewise decodes nothing.
    /// </summary>
    public static class StringTable
    {
        public static string DecodeString(int id)
        {
            return Singletons.StringTable.ReadString(id);
        }
    }
}
