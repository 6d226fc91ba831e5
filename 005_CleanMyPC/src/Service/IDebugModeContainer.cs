using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Service
{
    /// <summary>
    /// Hands on the debug-mode module's operation.
    /// </summary>
    public interface IDebugModeContainer
    {
        IDebugModeOperation DebugModeOperation { get; }
    }
}
