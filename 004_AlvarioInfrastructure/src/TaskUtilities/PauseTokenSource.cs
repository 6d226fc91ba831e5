using System.Threading;
using System.Threading.Tasks;

namespace Alvario.Infrastructure.TaskUtilities
{
    /// <summary>
    /// Pauses and resumes the jobs holding its Token: while IsPaused is true their
    /// WaitWhilePausedAsync does not complete; setting it back to false releases them.
    /// </summary>
    public class PauseTokenSource
    {
        private TaskCompletionSource<bool> paused;

        public PauseToken Token => new PauseToken(this);

        public bool IsPaused
        {
            get { return paused != null; }
            set
            {
                if (value)
                {
                    Interlocked.CompareExchange(ref paused, new TaskCompletionSource<bool>(), null);
                }
                else
                {
                    TaskCompletionSource<bool> current = Interlocked.Exchange(ref paused, null);
                    current?.SetResult(true);
                }
            }
        }

        internal Task WaitWhilePausedAsync()
        {
            TaskCompletionSource<bool> current = paused;
            return current != null ? current.Task : Task.CompletedTask;
        }
    }
}
