/*
 * Declares a dialog view model that exposes one diagnostics page.
 */
namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    public interface IDiagnosticsDialogViewModel
    {
        IDiagnosticsPage DiagnosticsPage { get; }
    }
}
