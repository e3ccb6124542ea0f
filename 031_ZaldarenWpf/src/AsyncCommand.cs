/*
 * An ICommand that runs a Task-returning delegate without waiting for it. The task goes to
 * ForceExceptionsToForeground. CanExecute ignores its parameter, and CanExecuteChanged fires only
 * when NotifyCanExecuteChanged is called.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Zaldaren.Wpf
{
    public class AsyncCommand : ICommand
    {
        private readonly Func<bool> canExecuteFunc;
        private readonly Func<object, Task> asyncExecuteFunc;

        /// <summary>
        /// The chained constructor stores the wrapped delegate, which ignores the command
        /// parameter, and sets the always-true predicate; this body sets that predicate again.
        /// </summary>
        public AsyncCommand(Func<Task> asyncExecuteFunc) : this(param => asyncExecuteFunc.Invoke())
        {
            canExecuteFunc = () => true;
        }
        
        public AsyncCommand(Func<object, Task> asyncExecuteFunc)
        {
            this.asyncExecuteFunc = asyncExecuteFunc;
            canExecuteFunc = () => true;
        }

        /// <summary>
        /// The chained constructor first sets an always-true predicate; this body replaces it with
        /// the caller's.
        /// </summary>
        public AsyncCommand(Func<Task> asyncExecuteFunc, Func<bool> canExecuteFunc) : this(param => asyncExecuteFunc.Invoke())
        {
            this.canExecuteFunc = canExecuteFunc;
        }

        public void NotifyCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return canExecuteFunc.Invoke();
        }

        public void Execute(object parameter)
        {
            // Execute returns as soon as the delegate has produced its task, before that work
            // finishes.
            ExecuteAsync(parameter)
                .ForceExceptionsToForeground();
        }

        private Task ExecuteAsync(object parameter)
        {
            return asyncExecuteFunc.Invoke(parameter);
        }
    }
}
