/*
 * Command that clears the issue list's filter. It is executable only while the view model reports
 * the filter button as enabled, and it hands the work to the view model's ClearFilter.
 */
using Zaldaren.Design.AccessibilityChecker.ViewModel;
using Zaldaren.Design.ErrorList.ViewModel;

namespace Zaldaren.Design.AccessibilityChecker.Commands;

public sealed class ClearFilterCommand : BaseAccessibilityCheckerCommand
{
    private readonly AccessibilityIssueListViewModel viewModel;

    public ClearFilterCommand(AccessibilityIssueListViewModel viewModel)
    {
        this.viewModel = viewModel;
    }

    public override bool CanExecute(object parameter) => viewModel.IsFilterButtonEnabled;

    public override void Execute(object parameter)
    {
        viewModel.ClearFilter();
    }
}
