/*
 * Wraps an action as an ICommand: Execute asks CanExecute first, then casts the parameter to T and
 * runs the action, and the UI re-queries it through CommandManager.
 */
using System;
using System.Windows.Input;

namespace Common
{
    /// <summary>
    /// Command that runs an action with the command parameter cast to T; with no canExecute it can
    /// always execute.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                // Without a predicate the answer never changes, so no handler is attached to the
                // global RequerySuggested event.
                if (canExecute != null)
                    CommandManager.RequerySuggested += value;
            }
            remove
            {
                if (canExecute != null)
                    CommandManager.RequerySuggested -= value;
            }
        }

        public bool CanExecute(object parameter)
        {
            // With a predicate, a parameter that is not a T makes this cast throw
            // InvalidCastException.
            return canExecute == null || canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                execute((T)parameter);
        }
    }
}
