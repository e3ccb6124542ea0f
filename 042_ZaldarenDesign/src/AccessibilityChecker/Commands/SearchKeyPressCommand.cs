/*
 * Adds the typed text like its base command, but is enabled for any ComboBox whatever its focus,
 * so a key press can commit the text.
 */
using Zaldaren.Design.AccessibilityChecker.ViewModel;
using System.Windows.Controls;
using Zaldaren.Design.ErrorList.ViewModel;

namespace Zaldaren.Design.AccessibilityChecker.Commands;

public sealed class SearchKeyPressCommand : AddSearchStringCommand
{
    public SearchKeyPressCommand(AccessibilityIssueListViewModel viewModel) : base(viewModel)
    {
    }

    public override bool CanExecute(object parameter) => parameter is ComboBox;
}
