/*
 * Lists the four states an API diagnostic or group can report.
 */
namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    public enum ApiDiagnosticStatus
    {
        Loading,
        Success,
        Failure,
        Untested
    }
}
