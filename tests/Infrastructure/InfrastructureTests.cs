using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using Unity;
using Xunit;

namespace Tests.Infrastructure
{
    public class InfrastructureTests
    {
        public interface IGreeter { }
        public class Greeter : IGreeter { }

        public class GreeterModule : IModule
        {
            public void Register(IUnityContainer container)
            {
                container.RegisterType<IGreeter, Greeter>();
            }
        }

        [Fact]
        public void Bootstrapper_RegistersModulesIntoItsContainer()
        {
            var container = new UnityContainer();

            var bootstrapper = container.Resolve<Bootstrapper>();

            Assert.Same(bootstrapper, bootstrapper.RegisterModule(typeof(GreeterModule)));
            Assert.IsType<Greeter>(container.Resolve<IGreeter>());
        }
    }
}
