namespace Common
{
    /// <summary>
    /// What is wrong with a registry entry that a scanner reports.
    /// </summary>
    public enum RegErrorTypes
    {
        NoError,
        NotExistingFile
    }
}
