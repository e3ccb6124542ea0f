/*
 * Shows a modal WPF success dialog after a bulk captions export, bound to a view model built from
 * the output path. When a Windows Forms parent window is given, its handle becomes the dialog's
 * owner through WindowInteropHelper, so the dialog is owned by that window.
 */
using System.Windows.Interop;
using Zaldaren.Wpf.View;

namespace Zaldaren.Design.ClosedCaptions.Export;

internal sealed partial class BulkExportClosedCaptionsSuccessDialog : DialogWindow
{
    private BulkExportClosedCaptionsSuccessDialog(string outputPath)
    {
        this.InitializeComponent();
        this.DataContext = new BulkExportClosedCaptionsSuccessDialogViewModel(outputPath);
    }

    public static void ShowDialog(System.Windows.Forms.IWin32Window? parentWindow, string outputPath)
    {
        var dialog = new BulkExportClosedCaptionsSuccessDialog(outputPath);
        if (parentWindow is not null)
        {
            _ = new WindowInteropHelper(dialog)
            {
                Owner = parentWindow.Handle
            };
        }

        _ = dialog.ShowDialog();
    }
}
