namespace Common
{
    /// <summary>
    /// A registry key as stored in a backup file before it is cleaned, with the values it held, so
    /// a restore can write them back.
    /// </summary>
    public class XmlRegistryError
    {
        public string BaseKey { get; set; }
        public string SubKey { get; set; }
        public XmlRegistryKeyValue[] Values { get; set; }
    }
}
