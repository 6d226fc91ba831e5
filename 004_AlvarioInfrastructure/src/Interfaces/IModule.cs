/*
 * Lets a module register its types in a Unity container that the caller passes in.
 */
using Unity;

namespace Alvario.Infrastructure.Interfaces
{
    public interface IModule
    {
        void Register(IUnityContainer container);
    }
}
