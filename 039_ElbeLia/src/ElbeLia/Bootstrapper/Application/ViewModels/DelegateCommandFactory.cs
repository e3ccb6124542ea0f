using System;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;

namespace ElbeLia.Bootstrapper.Application.ViewModels;

/// <summary>
/// View models get only IDelegateCommand, so the Prism type stays inside this file.
/// </summary>
internal sealed class DelegateCommandFactory : IDelegateCommandFactory
{
    public IDelegateCommand Create(Action executeMethod, Func<bool> canExecuteMethod) =>
        new DelegateCommandWrapper(new DelegateCommand(executeMethod, canExecuteMethod));

    private sealed class DelegateCommandWrapper : IDelegateCommand
    {
        private readonly DelegateCommand delegateCommand;

        public DelegateCommandWrapper(DelegateCommand delegateCommand) => this.delegateCommand = delegateCommand;

        public event EventHandler CanExecuteChanged
        {
            add => delegateCommand.CanExecuteChanged += value;
            remove => delegateCommand.CanExecuteChanged -= value;
        }

        public bool CanExecute(object parameter) => ((ICommand)delegateCommand).CanExecute(parameter);

        public void Execute(object parameter) => ((ICommand)delegateCommand).Execute(parameter);

        public void RaiseCanExecuteChanged() => delegateCommand.RaiseCanExecuteChanged();
    }
}
