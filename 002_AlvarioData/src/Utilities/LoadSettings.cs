/*
 * Load modes an IXmlParser can hold; Normal, being 0, is the default of an unset field.
 */
namespace Alvario.Data.Utilities
{
    public enum LoadSettings
    {
        Normal,
        BackUp,
        Default
    }
}
