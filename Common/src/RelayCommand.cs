/*
 * Wraps an action and an optional predicate as a WPF command, and Execute checks the predicate
 * again itself, so even a direct call skips the action while the predicate returns false.
 */
using System;
using System.Windows.Input;

namespace Common
{
    /// <summary>
    /// Command that runs an action; with no canExecute it can always execute. CanExecute is
    /// re-queried whenever WPF's CommandManager suggests it.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute = null)
        {
            // A null action fails here at construction rather than at the first Execute.
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                // Without a predicate CanExecute always returns true, so no handler is attached to
                // the static RequerySuggested event.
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
            return canExecute == null || canExecute();
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                execute();
        }
    }
}
