/*
 * Dialog window whose bindings resolve against the view model passed to its constructor.
 */
using Zaldaren.Wpf.View;

namespace Zaldaren.Design.UI.ClosedCaptionsOnImport;

public partial class AiCaptionsImportDialog : DialogWindow
{
    public AiCaptionsImportDialog(AiCaptionsImportViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
