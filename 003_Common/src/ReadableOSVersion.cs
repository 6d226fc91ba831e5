namespace Common
{
    /// <summary>
    /// The Windows versions the program tells apart, oldest first, so versions compare with &lt;
    /// and &gt;=. The program's one OS-version enum.
    /// </summary>
    public enum ReadableOSVersion
    {
        Unknown,
        Windows95,
        Windows95OSR2,
        Windows98,
        Windows98SecondEdition,
        WindowsMe,
        WindowsNT3_51,
        WindowsNT4_0,
        WindowsNT4_0Server,
        Windows2000,
        WindowsXP,
        WindowsServer2003,
        WindowsVista,
        WindowsServer2008,
        WindowsSeven,
        WindowsServer2008R2,
        WindowsEight,
        WindowsEightServer,
        Windows10,
        Windows11
    }
}
