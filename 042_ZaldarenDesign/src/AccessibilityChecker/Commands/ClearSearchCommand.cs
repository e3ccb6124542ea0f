/*
 * Clears the view model's search and, when invoked with a ComboBox, first closes its drop-down.
 */
using Zaldaren.Design.AccessibilityChecker.ViewModel;
using System.Windows.Controls;
using Zaldaren.Design.ErrorList.ViewModel;

namespace Zaldaren.Design.AccessibilityChecker.Commands;

public sealed class ClearSearchCommand : BaseAccessibilityCheckerCommand
{
    private readonly AccessibilityIssueListViewModel viewModel;

    public ClearSearchCommand(AccessibilityIssueListViewModel viewModel)
    {
        this.viewModel = viewModel;
    }

    public override void Execute(object parameter)
    {
        if (parameter is ComboBox comboBox)
        {
            comboBox.IsDropDownOpen = false;
        }

        // The search is cleared even when the parameter is null or not a ComboBox.
        this.viewModel.ClearSearch();
    }
}
