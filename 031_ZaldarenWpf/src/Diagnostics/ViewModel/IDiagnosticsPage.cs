/*
 * Contract the diagnostics page binds to. It covers API test groups with progress and overall
 * status, log and cache commands, API URI overrides, logging switches and the selected tab.
 * DiagnosticsPage subscribes to Shown and Hidden and re-raises them as routed events. Its OK
 * button calls Hide.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Zaldaren.Caching;
using Zaldaren.Wpf.Logging.ViewModel;

namespace Zaldaren.Wpf.Diagnostics.ViewModel;

public enum DiagnosticsTab
{
    ApiTests,
    Logs,
    InternalTools,
    Tools
}

public enum DiagnosticsSubTab
{
    LogsLatestMessages,
    LogsOptions,

    /// <summary>
    /// Sub-tab names start with their parent tab's name, so each one belongs to exactly one
    /// DiagnosticsTab.
    /// </summary>
    InternalToolsLocalData,
    InternalToolsApiOverrides
}

public interface IDiagnosticsPage
{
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
    /// Maps each cache type to whether it is checked for clearing.
    /// IsClearCacheOptionsSelectAllChecked and the select-all commands work against these flags.
    /// </summary>
    IDictionary<CacheType, bool> ClearCacheOptions { get; }
    IEnumerable<ILogMessageViewModel>? RecentDiagnosticLogMessages { get; set; }
    IList<IApiUriOverrideViewModel> ApiUriOverrides { get; set; }
    bool EnableNetworkLogging { get; set; }
    IList<IDetailedApiLoggingViewModel> DetailedApiLogging { get; set; }

    DiagnosticsTab CurrentTab { get; set; }

    DiagnosticsSubTab CurrentSubTab { get; set; }

    IExportLogsDialog ExportLogsDialog { get; }

    bool IsDeleteLogFilesButtonVisible { get; }

    bool IsCopyDiagnosticMessagesToClipboardButtonVisible { get; }

    event EventHandler Shown;
    event EventHandler Hidden;

    Task ShowAsync();
    /// <summary>
    /// Opens the page on a given tab and sub-tab, and sets CurrentTab and CurrentSubTab to the
    /// chosen destination.
    /// </summary>
    Task ShowAsync(DiagnosticsTab destinationTab, DiagnosticsSubTab destinationSubTab);
    void Hide();
}
