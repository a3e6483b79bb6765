/*
 * An ICommand that forwards Execute to a delegate and CanExecute to an optional predicate. With no
 * predicate, the command can always execute.
 */
using System;
using System.Windows.Input;

namespace WpfResources
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        /// <summary>
        /// Handlers are not stored, so this command never notifies listeners that CanExecute has
        /// changed.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }
    }
}
