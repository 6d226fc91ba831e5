/*
 * Defines a module lifecycle in three parameterless calls: Initialize, Run and Shutdown.
 */
namespace Alvario.Infrastructure.Applications
{
    public interface IModuleController
    {
        #region Methods

        void Initialize();

        void Run();

        void Shutdown();

        #endregion Methods
    }
}
