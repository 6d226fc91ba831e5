using Alvario.Infrastructure.Interfaces;
using Unity;
using Unity.Lifetime;

namespace Alvario.Modules.DebugMode
{
    public class DebugModeModule : IModule
    {
        public void Register(IUnityContainer container)
        {
            container.RegisterType<IDebugModeOperation, DebugModeOperation>(new ContainerControlledLifetimeManager());
        }
    }
}
