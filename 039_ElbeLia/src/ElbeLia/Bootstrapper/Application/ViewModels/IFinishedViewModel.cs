/*
 * Finished pages expose a single command that closes out the flow.
 */
using System.Windows.Input;

namespace ElbeLia.Bootstrapper.Application.ViewModels;

internal interface IFinishedViewModel : IViewModelBase
{
    ICommand FinishCommand { get; }
}
