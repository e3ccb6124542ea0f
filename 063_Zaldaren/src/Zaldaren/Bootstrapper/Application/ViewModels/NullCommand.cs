/*
 * Placeholder command whose CanExecute is always false, so bound controls stay disabled; executing
 * it anyway throws NotSupportedException.
 */
using System;
using System.Windows.Input;

namespace Zaldaren.Bootstrapper.Application.ViewModels
{
    internal sealed class NullCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return false;
        }

        public void Execute(object parameter)
        {
            throw new NotSupportedException();
        }

        public event EventHandler CanExecuteChanged;
    }
}
