using System;
using System.Windows.Input;

namespace Alvario.Infrastructure.Base
{
    /// <summary>
    /// An ICommand built from an execute delegate and an optional can-execute delegate; without the
    /// latter the command can always run. CanExecuteChanged follows WPF's CommandManager.
    /// </summary>
    public class CommandModel : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;

        public CommandModel(Action<object> execute, Func<object, bool> canExecute = null)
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

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
