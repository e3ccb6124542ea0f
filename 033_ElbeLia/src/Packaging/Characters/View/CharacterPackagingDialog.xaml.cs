using System.Windows.Interop;

namespace ElbeLia.Packaging.Characters.View;

using Zaldaren.Wpf.View;
using System;
using System.Windows;
using System.Windows.Forms;
using Window = Zaldaren.Wpf.View.DialogWindow;

/// <summary>
/// Interaction logic for CharacterPackagingDialog.xaml
/// </summary>
internal sealed partial class CharacterPackagingDialog
{
    public CharacterPackagingDialog(ElbeLia.Packaging.Characters.ViewModel.ICharacterPackagingDialogViewModel viewModel,
        IDispatchedDialog dispatchedDialog)
    {
        ViewModel = viewModel;
        // The handle is read from the window each time it is requested, so dialogs owned through
        // it get the native window once the window has been shown.
        viewModel.SetWindowOwner(new WpfWin32Window(this));
        // Warnings and errors raised by the view model are shown by the dispatched dialog with
        // this window as owner.
        viewModel.Warning += (_, message) => dispatchedDialog.ShowWarning(message, this);
        viewModel.Error += (_, message) => dispatchedDialog.ShowError(message, this);
        InitializeComponent();
    }

    public ElbeLia.Packaging.Characters.ViewModel.ICharacterPackagingDialogViewModel ViewModel { get; }

    /// <summary>
    /// Adapts the WPF window to the Windows Forms owner interface used by the view model.
    /// </summary>
    private sealed class WpfWin32Window : IWin32Window
    {
        private readonly WindowInteropHelper interopHelper;

        public WpfWin32Window(Window wpfWindow) => interopHelper = new WindowInteropHelper(wpfWindow);

        public nint Handle => interopHelper.Handle;
    }
}
