/*
 * Defines what the diagnostics page exposes to its view. The tab and sub-tab enums pick the
 * destination that ShowAsync opens. The interface covers API diagnostic groups with test progress
 * and an overall status, log export and deletion, cache clearing options, recent log messages, API
 * address overrides and per-API detailed logging. The override and logging lists and the tab
 * selection are settable by callers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel
{
    public enum DiagnosticsTab
    {
        ApiTests,
        Logs,
        InternalTools,
        Tools
    }
    
    /// <summary>
    /// Each name starts with the DiagnosticsTab it belongs under, Logs or InternalTools; ApiTests
    /// and Tools have no sub-tab values here.
    /// </summary>
    public enum DiagnosticsSubTab
    {
        LogsLatestMessages,
        LogsOptions,
        InternalToolsLocalData,
        InternalToolsApiOverrides
    }
    
    public interface IDiagnosticsPage
    {
        event EventHandler? Shown;
        event EventHandler? Hidden;
        bool AreInternalDiagnosticToolsEnabled { get; }
        IApiDiagnosticGroup[] ApiDiagnosticGroups { get; }
        int TestProgressValue { get; }
        ApiDiagnosticStatus OverallStatus { get; }
        ICommand ConnectionFailureLearnMoreCommand { get; }
        ILoadingAnimation LoadingAnimation { get; }
        ICommand ExportLogsCommand { get; }
        ICommand ClearLocalAssetsCommand { get; }
        ICommand ClearCacheCommand { get; }
        ICommand CopyResultsToClipboardCommand { get; }
        ICommand CopyMessagesToClipboardCommand { get; }
        ICommand DeleteLogsCommand { get; }
        ICommand ClearMessagesCommand { get; }
        ICommand SelectAllCacheOptionsCommand { get; }
        ICommand UpdateSelectAllCacheOptionsStateCommand { get; }
        ICommand RefreshCommand { get; }
        bool IsClearCacheOptionsSelectAllChecked { get; }
        /// <summary>
        /// Maps each CacheType key to a bool flag, alongside ClearCacheCommand, the two select-all
        /// commands and IsClearCacheOptionsSelectAllChecked.
        /// </summary>
        IDictionary<CacheType, bool> ClearCacheOptions { get; }
        IEnumerable<ILogMessageViewModel> RecentDiagnosticLogMessages { get; set; }
        IList<IApiUriOverrideViewModel> ApiUriOverrides { get; set; }
        bool EnableNetworkLogging { get; set; }
        IList<IDetailedApiLoggingViewModel> DetailedApiLogging { get; set; }
        DiagnosticsTab CurrentTab { get; set; }
        DiagnosticsSubTab CurrentSubTab { get; set; }
        IExportLogsDialog ExportLogsDialog { get; }
        bool IsDeleteLogFilesButtonVisible { get; }
        bool IsCopyDiagnosticMessagesToClipboardButtonVisible { get; }

        Task ShowAsync();
        Task ShowAsync(DiagnosticsTab destinationTab, DiagnosticsSubTab destinationSubTab);

        void Hide();
    }
}
