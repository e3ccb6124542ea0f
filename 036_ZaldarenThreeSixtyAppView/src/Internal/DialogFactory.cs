/*
 * Serves both dialog factory interfaces with one object. Link message boxes go unchanged to the
 * wrapped WPF factory, while product item error dialogs are built here over the given view model.
 */
using System.Windows;
using Zaldaren.Doubles.Windows;
using Zaldaren.ThreeSixty.App.ViewModel;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.View.Internal;

internal sealed class DialogFactory : ViewModel.IDialogFactory, Wpf.IDialogFactory
{
    private readonly IApplication application;

    private readonly Wpf.IDialogFactory wpfDialogFactory;

    public DialogFactory(IApplication application, Wpf.IDialogFactory wpfDialogFactory)
    {
        this.application = application;
        this.wpfDialogFactory = wpfDialogFactory;
    }

    public IDialog CreateLinkMessageBox(string title, string text, LinkMessageBoxButtons buttons, MessageBoxImage image, System.Windows.Window owner = null)
    {
        return this.wpfDialogFactory.CreateLinkMessageBox(title, text, buttons, image, owner);
    }

    public IDialog CreateProductItemErrorDialog(IProductItemErrorDialog viewModel, System.Windows.Window owner = null)
    {
        // A null owner falls back to the application's main window.
        return new ProductItemErrorDialog(viewModel, owner ?? this.application.MainWindow);
    }
}
