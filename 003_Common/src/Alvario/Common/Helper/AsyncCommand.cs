using System;
using System.Threading.Tasks;

namespace Alvario.Common.Helper
{
    /// <summary>
    /// An AsyncDelegateCommand whose work and check take no parameter.
    /// </summary>
    public class AsyncCommand : AsyncDelegateCommand
    {
        public AsyncCommand(Func<Task> execute, Func<bool> canExecute = null)
            : base(parameter => execute(), canExecute == null ? (Func<object, bool>)null : parameter => canExecute())
        {
        }
    }
}
