/*
 * Six uninstall manager stages, numbered 0 to 5 in declaration order, so Cleaning and Wait come
 * after Finish.
 */
using Alvario.Infrastructure.Uninstall.Leftovers;

namespace Alvario.Infrastructure.Uninstall.Enums
{
    public enum UninstallManagerState
    {
        UninstallerList,
        Uninstalling,
        CleaningTrash,
        Finish,
        Cleaning,
        Wait,
    }
}
