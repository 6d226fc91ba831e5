using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Alvario.Common.Helper
{
    /// <summary>
    /// An ICommand whose work is a task; without a can-execute delegate it can always run. A
    /// failure of the task is not caught: it reaches the dispatcher like any other.
    /// </summary>
    public class AsyncDelegateCommand : ICommand
    {
        private readonly Func<object, Task> execute;
        private readonly Func<object, bool> canExecute;

        public AsyncDelegateCommand(Func<object, Task> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        public Task ExecuteAsync(object parameter)
        {
            return execute(parameter);
        }
    }
}
