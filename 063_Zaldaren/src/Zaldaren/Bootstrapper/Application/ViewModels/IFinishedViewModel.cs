using System.Windows.Input;

namespace Zaldaren.Bootstrapper.Application.ViewModels;

internal interface IFinishedViewModel : IViewModelBase
{
    ICommand FinishCommand { get; }
}
