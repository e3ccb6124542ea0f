/*
 * A synchronous ICommand built from delegates. Parameterless overloads are adapted to the
 * object-taking form by ignoring the parameter. A missing predicate defaults to always true.
 * CanExecuteChanged fires only when NotifyCanExecuteChanged is called, so bound controls re-query
 * CanExecute only at that point.
 */
using System;
using System.Windows.Input;

namespace Zaldaren.Wpf
{
    public sealed class Command : ICommand
    {
        private readonly Action<object> executeAction;
        private readonly Func<object, bool> canExecuteAction;

        public Command(Action executeAction) : this(param => executeAction.Invoke(), param => true)
        {
        }
        
        /// <summary>
        /// Both delegates are wrapped to discard the command parameter, then passed to the full
        /// constructor.
        /// </summary>
        public Command(Action executeAction, Func<bool> canExecuteAction) : this(param => executeAction.Invoke(), param => canExecuteAction.Invoke())
        {
        }
        
        public Command(Action<object> executeAction) : this(executeAction, param => true)
        {
        }

        public Command(Action<object> executeAction, Func<object, bool> canExecuteAction)
        {
            this.executeAction = executeAction;
            this.canExecuteAction = canExecuteAction;
        }

        public bool CanExecute(object parameter)
        {
            return canExecuteAction.Invoke(parameter);
        }

        public void Execute(object parameter)
        {
            executeAction.Invoke(parameter);
        }

        #region ICommand

        public event EventHandler CanExecuteChanged;

        #endregion

        public void NotifyCanExecuteChanged()
        {
            OnCanExecuteChanged(EventArgs.Empty);
        }

        private void OnCanExecuteChanged(EventArgs args)
        {
            // Copying the delegate to a local means that a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
