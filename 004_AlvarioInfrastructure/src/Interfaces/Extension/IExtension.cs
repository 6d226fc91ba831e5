/*
 * Exposes a settable Name, the only member an extension must provide.
 */
namespace Alvario.Infrastructure.Interfaces.Extension
{
    public interface IExtension
    {
        string Name { get; set; }
    }
}
