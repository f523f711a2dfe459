/*
 * Wraps delegates as a WPF ICommand: Execute passes the parameter to the execute action, and
 * CanExecute asks the optional predicate.
 */
using System;
using System.Windows.Input;

namespace GARVILIX.Infrastructure.Helper
{
    public class ActionCommandBase : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public ActionCommandBase(Action<object> execute)
            : this(execute, null)
        {
        }

        public ActionCommandBase(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate, the command is always enabled.
            return _canExecute == null || _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // The event is tied to CommandManager.RequerySuggested, so WPF re-queries CanExecute
            // when the command manager suggests it, for example after input, instead of the
            // command raising the event itself.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
