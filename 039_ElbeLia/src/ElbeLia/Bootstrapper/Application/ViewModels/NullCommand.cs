/*
 * A command that can never execute and throws if executed, used where a bound command must exist
 * but no action is allowed.
 */
using System;
using System.Windows.Input;

namespace ElbeLia.Bootstrapper.Application.ViewModels
{
    internal sealed class NullCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return false;
        }

        public void Execute(object parameter)
        {
            throw new NotSupportedException();
        }
    }
}
