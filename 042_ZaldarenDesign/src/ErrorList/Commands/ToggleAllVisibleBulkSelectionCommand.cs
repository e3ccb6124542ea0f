/*
 * Calls the view model's ToggleAllVisibleBulkSelection; always enabled and the parameter is
 * ignored.
 */
namespace Zaldaren.Design.ErrorList.Commands;

using Zaldaren.Design.ErrorList.ViewModel;

public sealed class ToggleAllVisibleBulkSelectionCommand(IErrorListViewModel viewModel) : BaseErrorListCommand
{
    public override void Execute(object parameter)
    {
        viewModel.ToggleAllVisibleBulkSelection();
    }
}
