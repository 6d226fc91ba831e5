/*
 * Names the three kinds that an IProcessItem can declare through its Type property.
 */
namespace Alvario.Infrastructure.TerminationProcesses.Enums
{
    public enum ProcessType
    {
        Application,
        WindowsService,
        FullName,
    }
}
