/*
 * Code-behind for the import dialog window; ShowModal builds the dialog and its view model and
 * ties their lifetimes together.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using ElbeLia.Ai.QuizMagicImport.ViewModel;
using Zaldaren.Wpf.View;

namespace ElbeLia.Ai.QuizMagicImport.View;

internal sealed partial class QuizMagicImportDialog : DialogWindow
{
    public QuizMagicImportDialog()
    {
        InitializeComponent();
    }

    public static void ShowModal(nint parentWindowHandle)
    {
        var viewModel = new QuizMagicImportDialogViewModel();
        var dialog = new QuizMagicImportDialog();
        // The view model closes the window by raising OnRequestClose.
        viewModel.OnRequestClose += (_, _) => dialog.Close();
        dialog.DataContext = viewModel;
        // Disposing on Closed covers every way the window closes, not just requests from the view
        // model.
        dialog.Closed += (_, _) =>
        {
            viewModel.Dispose();
        };
        dialog.ShowCenteredDialog(parentWindowHandle);
    }
}
