/*
 * Exposes an item's name, its size and the wrapped object, all read-only.
 */
namespace Alvario.Infrastructure.ManualRemoval
{
    public interface IManualRemovalItemModel
    {
        string Name { get; }
        long Size { get; }
        object Item { get; }
    }
}
