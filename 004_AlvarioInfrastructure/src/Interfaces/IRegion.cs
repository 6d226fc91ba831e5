/*
 * Holds one IViewModel as the region's settable Context.
 */
namespace Alvario.Infrastructure.Interfaces
{
    public interface IRegion
    {
        IViewModel Context { get; set; }
    }
}
