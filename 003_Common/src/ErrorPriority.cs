namespace Common
{
    /// <summary>
    /// How safe it is to remove a reported registry entry.
    /// </summary>
    public enum ErrorPriority : byte
    {
        SafelyForRemove,
        NotSafelyForRemove
    }
}
