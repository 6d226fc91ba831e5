using Microsoft.Win32;

namespace Common
{
    /// <summary>
    /// What a registry scanner uses to open keys, read values and report what it finds.
    /// </summary>
    public interface IHelpfulClass
    {
        int CountError { get; set; }

        bool AddNewRegKeyError(ScanersEnum se, string info, RegErrorTypes error, string path, string param);

        bool AddNewRegKeyError(ScanersEnum se, string info, RegErrorTypes error, string path, string valueName, string param);

        RegistryKey OpenRegKey(string path);

        string ExtractUnicodeStringFromBinary(object keyObj);
    }
}
