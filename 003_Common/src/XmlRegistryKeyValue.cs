using System.Xml.Serialization;
using Microsoft.Win32;

namespace Common
{
    /// <summary>
    /// One registry value as stored in a backup file: its name, kind and data. Multi-string data
    /// is an array of strings.
    /// </summary>
    [XmlInclude(typeof(string[]))]
    public class XmlRegistryKeyValue
    {
        public string Name { get; set; }
        public RegistryValueKind Type { get; set; }
        public object Value { get; set; }
    }
}
