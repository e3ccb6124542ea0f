/*
 * Adds a product error dialog, which can optionally have an owner window, to the shared WPF dialog
 * factory.
 */
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IDialogFactory : Wpf.IDialogFactory
{
    IDialog CreateProductItemErrorDialog(IProductItemErrorDialog viewModel, System.Windows.Window? owner = null);
}
