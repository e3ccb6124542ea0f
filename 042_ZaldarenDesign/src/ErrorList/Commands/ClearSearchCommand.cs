/*
 * Closes the drop-down of a ComboBox parameter if one is passed, then clears the view model's
 * search whatever the parameter is.
 */
namespace Zaldaren.Design.ErrorList.Commands;

using System.Windows.Controls;
using Zaldaren.Design.ErrorList.ViewModel;

public sealed class ClearSearchCommand(IErrorListViewModel viewModel) : BaseErrorListCommand
{
    public override void Execute(object parameter)
    {
        if (parameter is ComboBox comboBox)
        {
            comboBox.IsDropDownOpen = false;
        }

        viewModel.ClearSearch();
    }
}
