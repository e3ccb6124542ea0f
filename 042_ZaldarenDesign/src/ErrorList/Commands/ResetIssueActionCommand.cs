/*
 * Clears an issue view model's LayoutAction; enabled only while one is set, so after running, the
 * next requery disables it.
 */
namespace Zaldaren.Design.ErrorList.Commands;

using Zaldaren.Design.ErrorList.ViewModel;

public sealed class ResetIssueActionCommand : BaseErrorListCommand
{
    private readonly IIssueViewModel viewModel;

    public ResetIssueActionCommand(IIssueViewModel viewModel)
    {
        this.viewModel = viewModel;
    }

    public override bool CanExecute(object parameter)
    {
        return this.viewModel.LayoutAction != null;
    }

    public override void Execute(object parameter)
    {
        this.viewModel.LayoutAction = null;
    }
}
