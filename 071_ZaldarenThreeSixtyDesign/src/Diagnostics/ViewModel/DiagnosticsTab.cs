/*
 * Lists the four top-level tabs of the diagnostics page.
 */
namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    public enum DiagnosticsTab
    {
        ApiTests,
        Logs,
        InternalTools,
        Tools
    }
}
