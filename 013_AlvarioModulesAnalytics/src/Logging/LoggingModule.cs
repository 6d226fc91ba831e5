using Alvario.Infrastructure.Interfaces;
using Unity;

namespace Alvario.Modules.Logging
{
    public class LoggingModule : IModule
    {
        public void Register(IUnityContainer container)
        {
            container.RegisterInstance<ILoggingOperation>(LoggingOperation.Current);
        }
    }
}
