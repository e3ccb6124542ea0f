/*
 * Code-behind for the diagnostics dialog window. It lets the page's view model decide whether the
 * window may close: closing is cancelled only when hiding the page returns false.
 */
using System.ComponentModel;
using System.Windows;
using Zaldaren.Wpf.View;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.View
{
    /// <summary>
    /// Interaction logic for DiagnosticsDialog.xaml
    /// </summary>
    public partial class DiagnosticsDialog : DialogWindow
    {
        public DiagnosticsDialog()
        {
            InitializeComponent();
        }

        private void OnClosing(object? sender, CancelEventArgs e)
        {
            // If there is no view model or no page, the lifted negation gives null, so the ??
            // false lets the window close.
            e.Cancel = !ViewModel?.DiagnosticsPage?.Hide() ?? false;
        }

        private ViewModel.IDiagnosticsDialogViewModel? ViewModel => DataContext as ViewModel.IDiagnosticsDialogViewModel;
    }
}
