/*
 * Status values shared by single API diagnostics, diagnostic groups and the diagnostics page.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel
{
    public enum ApiDiagnosticStatus
    {
        Loading,
        Success,
        Failure,
        Untested
    }
}
