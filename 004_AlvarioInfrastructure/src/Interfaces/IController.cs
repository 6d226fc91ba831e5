/*
 * Provides the Initialize and Run pair that the operation interfaces here extend.
 */
namespace Alvario.Infrastructure.Interfaces
{
    public interface IController
    {
        void Initialize();
        void Run();
    }
}
