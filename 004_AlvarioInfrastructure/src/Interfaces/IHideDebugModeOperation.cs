/*
 * Adds ResetStoreValue to the Initialize and Run pair of IController.
 */
namespace Alvario.Infrastructure.Interfaces
{
    public interface IHideDebugModeOperation : IController
    {
        void ResetStoreValue();
    }
}
