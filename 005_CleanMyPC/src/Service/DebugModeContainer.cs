using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Service
{
    public class DebugModeContainer : IDebugModeContainer
    {
        public DebugModeContainer(IDebugModeOperation operation)
        {
            DebugModeOperation = operation;
        }

        public IDebugModeOperation DebugModeOperation { get; }
    }
}
