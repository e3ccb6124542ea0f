/*
 * Clears the view model's filter, enabled only while the view model reports its filter button as
 * enabled; the parameter is ignored.
 */
namespace Zaldaren.Design.ErrorList.Commands;

using Zaldaren.Design.ErrorList.ViewModel;

public sealed class ClearFilterCommand(IErrorListViewModel viewModel) : BaseErrorListCommand
{
    public override bool CanExecute(object parameter)
    {
        return viewModel.IsFilterButtonEnabled;
    }

    public override void Execute(object parameter)
    {
        viewModel.ClearFilter();
    }
}
