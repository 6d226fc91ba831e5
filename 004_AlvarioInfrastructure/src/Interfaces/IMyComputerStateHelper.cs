/*
 * Holds the My Computer state as a CompleteState, the current MyComputerModuleView and a
 * pause-clean flag.
 */
using Alvario.Infrastructure.MainModules.Enums;

namespace Alvario.Infrastructure.Interfaces
{
    public interface IMyComputerStateHelper
    {
        CompleteState CompleteStateDescription { get; set; }
        MyComputerModuleView CurrentStateMyComputer { get; set; }
        bool IsPauseClean { get; set; }
    }
}
