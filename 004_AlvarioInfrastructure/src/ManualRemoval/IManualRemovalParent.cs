/*
 * Receives one item model to remove manually through ManualRemoval.
 */
namespace Alvario.Infrastructure.ManualRemoval
{
    public interface IManualRemovalParent
    {
        void ManualRemoval(IManualRemovalItemModel itemModel);
    }
}
