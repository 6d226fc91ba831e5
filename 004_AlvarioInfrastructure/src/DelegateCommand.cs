using System;
using System.Windows.Input;

namespace Alvario.Infrastructure
{
    /// <summary>
    /// An ICommand from delegates, with or without the command parameter. Unlike CommandModel it
    /// tells its listeners of a change in its can-execute state only when RaiseCanExecuteChanged is
    /// called.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;

        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public DelegateCommand(Action execute, Func<bool> canExecute = null)
            : this(parameter => execute(), canExecute == null ? (Func<object, bool>)null : parameter => canExecute())
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
