namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    /// <summary>
    /// The diagnostics dialog's data: the diagnostics page it shows.
    /// </summary>
    internal sealed class DiagnosticsDialogViewModel : IDiagnosticsDialogViewModel
    {
        public DiagnosticsDialogViewModel(IDiagnosticsPage diagnosticsPage) => DiagnosticsPage = diagnosticsPage;

        public IDiagnosticsPage DiagnosticsPage { get; }
    }
}
