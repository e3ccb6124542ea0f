/*
 * Result states shared by single API diagnostics, their groups and the page's overall status.
 */
namespace Zaldaren.Wpf.Diagnostics.ViewModel;

public enum ApiDiagnosticStatus
{
    Loading,
    Success,
    Failure,
    Untested
}
