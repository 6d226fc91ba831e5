/*
 * Requires each XML parser to expose a readable and writable LoadSettings value.
 */
namespace Alvario.Data.Utilities
{
    public interface IXmlParser
    {
        LoadSettings LoadSettings { get; set; }
    }
}
