namespace Alvario.Modules.Language.Managers
{
    using Alvario.Infrastructure.Interfaces;
    using Unity;
    using Unity.Lifetime;

    public class LanguageModule : IModule
    {
        public void Register(IUnityContainer container)
        {
            container.RegisterType<ILanguageOperation, LanguageOperation>(new ContainerControlledLifetimeManager());
        }
    }
}
