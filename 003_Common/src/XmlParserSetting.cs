using System.Xml.Serialization;
namespace Common
{
    /// <summary>
    /// Lets a loaded settings object record how it was obtained.
    /// </summary>
    public interface IXmlParser
    {
        LoadSettings LoadSettings { get; set; }
    }

    public enum LoadSettings
    {
        Normal,
        /// <summary>
        /// Set after a restore from a backup file.
        /// </summary>
        BackUp,
        Default,
        /// <summary>
        /// Set on default settings written because the file vanished on an existing install.
        /// </summary>
        Special
    }
}
