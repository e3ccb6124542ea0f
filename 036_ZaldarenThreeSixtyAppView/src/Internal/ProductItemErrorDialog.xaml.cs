/*
 * Window whose constructor loads its layout, then takes the given view model as its binding source
 * and the given window as its owner.
 */
namespace Zaldaren.ThreeSixty.App.View.Internal;

// ReSharper disable once RedundantUsingDirective

using Zaldaren.ThreeSixty.App.ViewModel;
using Zaldaren.Wpf;
using System.Windows;

internal sealed partial class ProductItemErrorDialog : System.Windows.Window, IDialog
{
    public ProductItemErrorDialog(IProductItemErrorDialog viewModel, System.Windows.Window owner)
    {
        InitializeComponent();
        DataContext = viewModel;
        Owner = owner;
    }
}
