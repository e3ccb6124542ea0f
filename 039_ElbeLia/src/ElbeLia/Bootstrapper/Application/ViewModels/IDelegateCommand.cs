/*
 * Adds a way to tell bound controls to re-query whether the command can run.
 */
using System.Windows.Input;

namespace ElbeLia.Bootstrapper.Application.ViewModels;

internal interface IDelegateCommand : ICommand
{
    void RaiseCanExecuteChanged();
}
