using Alvario.Infrastructure.Interfaces;
using Unity;
using Unity.Lifetime;

namespace Alvario.Modules.Analytics
{
    public class AnalyticsModule : IModule
    {
        public void Register(IUnityContainer container)
        {
            container.RegisterType<IAnalyticsOperation, AnalyticsOperation>(new ContainerControlledLifetimeManager());
        }
    }
}
