using System.Threading.Tasks;

namespace Alvario.Infrastructure.TaskUtilities
{
    /// <summary>
    /// Handed to a running job by its PauseTokenSource: the job awaits WaitWhilePausedAsync between
    /// steps and so stops while the source is paused. A default token is never paused.
    /// </summary>
    public struct PauseToken
    {
        private readonly PauseTokenSource source;

        internal PauseToken(PauseTokenSource source)
        {
            this.source = source;
        }

        public bool IsPaused => source != null && source.IsPaused;

        public Task WaitWhilePausedAsync()
        {
            return source != null ? source.WaitWhilePausedAsync() : Task.CompletedTask;
        }
    }
}
