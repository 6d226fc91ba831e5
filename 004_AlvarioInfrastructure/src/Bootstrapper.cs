using System;
using Alvario.Infrastructure.Interfaces;
using Unity;

namespace Alvario.Infrastructure
{
    /// <summary>
    /// Registers modules into the container it is resolved from: each module is built by the
    /// container and adds its own types. Calls chain.
    /// </summary>
    public class Bootstrapper
    {
        private readonly IUnityContainer container;

        public Bootstrapper(IUnityContainer container)
        {
            this.container = container;
        }

        public Bootstrapper RegisterModule(Type moduleType)
        {
            IModule module = (IModule)container.Resolve(moduleType);
            module.Register(container);
            return this;
        }
    }
}
