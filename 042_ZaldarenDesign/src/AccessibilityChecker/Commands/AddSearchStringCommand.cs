/*
 * Adds the text typed into a ComboBox to the view model's search strings, but only when a ComboBox
 * is passed and keyboard focus is outside it.
 */
using Zaldaren.Design.AccessibilityChecker.ViewModel;
using System.Windows.Controls;
using Zaldaren.Design.ErrorList.ViewModel;

namespace Zaldaren.Design.AccessibilityChecker.Commands;

public class AddSearchStringCommand : BaseAccessibilityCheckerCommand
{
    private readonly AccessibilityIssueListViewModel viewModel;

    public AddSearchStringCommand(AccessibilityIssueListViewModel viewModel)
    {
        this.viewModel = viewModel;
    }

    public override bool CanExecute(object parameter)
    {
        if (parameter is ComboBox comboBox)
        {
            // While the user is still typing in the box, the command stays disabled.
            return !comboBox.IsKeyboardFocusWithin;
        }

        return false;
    }

    public override void Execute(object parameter)
    {
        if (parameter is ComboBox comboBox)
        {
            this.viewModel.AddSearchString(comboBox.Text);
        }
    }
}
