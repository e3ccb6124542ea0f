/*
 * Applies an issue view model's layout action by calling Resolve and then Refresh, and is enabled
 * only while that view model has a LayoutAction set.
 */
namespace Zaldaren.Design.ErrorList.Commands;

using Zaldaren.Design.ErrorList.ViewModel;

public sealed class ApplyIssueActionCommand : BaseErrorListCommand
{
    private readonly IIssueViewModel viewModel;

    public ApplyIssueActionCommand(IIssueViewModel viewModel)
    {
        this.viewModel = viewModel;
    }

    public override bool CanExecute(object parameter)
    {
        // The parameter is ignored; only the LayoutAction decides.
        return this.viewModel.LayoutAction != null;
    }

    public override void Execute(object parameter)
    {
        this.viewModel.Resolve();
        this.viewModel.Refresh();
    }
}
