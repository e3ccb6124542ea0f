/*
 * Shows a success dialog whose title, message and optional button text live in a
 * SuccessDialogViewModel that also serves as its DataContext; DialogTitle and DialogText read and
 * write that model directly.
 */
using System.Windows;
using Zaldaren.Wpf.ViewModel;

namespace Zaldaren.Wpf.View;

/// <summary>
///     Interaction logic for SuccessDialog.xaml
/// </summary>
public partial class SuccessDialog : DialogWindow
{
    private SuccessDialogViewModel vm;

    public string DialogTitle
    {
        get => vm.Title;
        set => vm.Title = value;
    }

    public string DialogText
    {
        get => vm.Message;
        set => vm.Message = value;
    }

    public SuccessDialog()
    {
        vm = new SuccessDialogViewModel();
        DataContext = vm;
        InitializeComponent();
    }

    public SuccessDialog(string title, string message, string successButtonText = null)
    {
        vm = new SuccessDialogViewModel();
        vm.Title = title;
        vm.Message = message;
        vm.SuccessButtonText = successButtonText;
        // DataContext is set before InitializeComponent, so the model is in place when the markup
        // loads.
        DataContext = vm;
        InitializeComponent();
    }
}
