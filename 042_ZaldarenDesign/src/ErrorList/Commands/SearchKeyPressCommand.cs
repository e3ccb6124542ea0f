/*
 * Adds the ComboBox text as a search string like its base, but stays enabled even while the
 * ComboBox holds keyboard focus.
 */
namespace Zaldaren.Design.ErrorList.Commands;

using System.Windows.Controls;
using Zaldaren.Design.ErrorList.ViewModel;

public sealed class SearchKeyPressCommand : AddSearchStringCommand
{
    public SearchKeyPressCommand(IErrorListViewModel viewModel) : base(viewModel)
    {
    }

    public override bool CanExecute(object parameter)
    {
        return parameter is ComboBox;
    }
}
