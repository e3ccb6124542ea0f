/*
 * Command bound to one product that cancels all of that product's foreground downloads through
 * IProducts. It is always executable and ignores its parameter. CanExecuteChanged is declared but
 * never raised.
 */
using System;
using System.Windows.Input;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal sealed class CancelDownloadCommand : ICommand
{
    private readonly IProduct product;
    private readonly IProducts products;

    public CancelDownloadCommand(IProduct product, IProducts products)
    {
        this.product = product;
        this.products = products;
    }

    public bool CanExecute(object parameter)
    {
        return true;
    }

    public void Execute(object parameter)
    {
        products.CancelAllForegroundDownloadsForProduct(product);
    }

    public event EventHandler CanExecuteChanged;
}
