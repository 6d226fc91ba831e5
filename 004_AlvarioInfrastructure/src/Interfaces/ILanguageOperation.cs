/*
 * Adds an activation check to the Initialize and Run pair of IController.
 */
namespace Alvario.Infrastructure.Interfaces
{
    public interface ILanguageOperation : IController
    {
        bool CheckActivation();
    }
}
