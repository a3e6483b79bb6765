/*
 * Command that runs an asynchronous delegate: Execute starts it and returns without waiting, while
 * ExecuteAsync awaits it so callers can wait for completion and see its exceptions.
 */
namespace SensorViewer.Common.Utils
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;

    public class AsyncRelayCommand : ICommand
    {
        private readonly Predicate<object> _canExecute;
        private readonly Func<object, Task> _execute;

        public AsyncRelayCommand(Func<object, Task> execute, Predicate<object> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate the command can always run.
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public async Task ExecuteAsync(object parameter)
        {            
            await _execute(parameter);            
        }
        
        public event EventHandler CanExecuteChanged
        {
            // Handlers are neither stored nor raised, so CanExecuteChanged never notifies
            // subscribers.
            add { }
            remove { }
        }
    }
}
