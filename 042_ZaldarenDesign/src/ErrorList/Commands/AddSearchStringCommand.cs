/*
 * Passes the text of a ComboBox parameter to the view model's AddSearchString; any other parameter
 * does nothing.
 */
namespace Zaldaren.Design.ErrorList.Commands;

using System.Windows.Controls;
using Zaldaren.Design.ErrorList.ViewModel;

public class AddSearchStringCommand(IErrorListViewModel viewModel) : BaseErrorListCommand
{
    public override bool CanExecute(object parameter)
    {
        // Enabled only for a ComboBox without keyboard focus inside it; any other parameter, null
        // included, disables the command.
        return parameter is ComboBox { IsKeyboardFocusWithin: false };
    }

    public override void Execute(object parameter)
    {
        if (parameter is ComboBox comboBox)
        {
            viewModel.AddSearchString(comboBox.Text);
        }
    }
}
