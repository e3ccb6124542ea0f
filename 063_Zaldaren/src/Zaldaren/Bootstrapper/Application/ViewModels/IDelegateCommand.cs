using System.Windows.Input;

namespace Zaldaren.Bootstrapper.Application.ViewModels;

internal interface IDelegateCommand : ICommand
{
    void RaiseCanExecuteChanged();
}
