namespace Common
{
    /// <summary>
    /// The processor architecture of the running Windows.
    /// </summary>
    public enum Platform
    {
        Unknown,
        X86,
        X64
    }
}
