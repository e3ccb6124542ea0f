/*
 * Clears the view model's bulk selection, ignoring the parameter and keeping the base class's
 * always-true CanExecute.
 */
namespace Zaldaren.Design.ErrorList.Commands;

using Zaldaren.Design.ErrorList.ViewModel;

public sealed class ClearBulkSelectionCommand : BaseErrorListCommand
{
    private readonly IErrorListViewModel viewModel;

    public ClearBulkSelectionCommand(IErrorListViewModel viewModel)
    {
        this.viewModel = viewModel;
    }

    public override void Execute(object parameter)
    {
        this.viewModel.BulkSelection.Clear();
    }
}
