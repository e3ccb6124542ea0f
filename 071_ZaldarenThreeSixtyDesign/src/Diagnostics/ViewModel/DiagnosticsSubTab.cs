/*
 * Lists sub-tabs: two under Logs and two under InternalTools.
 */
namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    public enum DiagnosticsSubTab
    {
        LogsLatestMessages,
        LogsOptions,
        InternalToolsLocalData,
        InternalToolsApiOverrides
    }
}
