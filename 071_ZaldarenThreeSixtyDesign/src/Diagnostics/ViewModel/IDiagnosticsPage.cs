/*
 * Declares the view model for a diagnostics page that can be shown and hidden, raising Shown and
 * Hidden events. Its members fall into groups: API test groups with an overall status and integer
 * progress value, log and message commands with an export dialog, cache-clearing options with a
 * select-all state, API service URI overrides, and per-API detailed logging switches. Navigation
 * is exposed both as DiagnosticsTab and DiagnosticsSubTab values and as integer selected-tab
 * indexes, alongside one tab item view model per tab and sub-tab.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Zaldaren.Caching;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;
using Zaldaren.ThreeSixty.Design.Logging.ViewModel;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    public interface IDiagnosticsPage
    {
        event EventHandler Shown;

        event EventHandler Hidden;

        bool InStorylineViewMode { get; set; }
        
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
        /// Keyed by cache type with one bool flag per type; IsClearCacheOptionsSelectAllChecked and
        /// the two select-all commands sit beside it.
        /// </summary>
        IDictionary<CacheType, bool> ClearCacheOptions { get; }

        IEnumerable<ILogMessageViewModel> RecentDiagnosticLogMessages { get; set; }

        IList<IApiServiceOverrideViewModel> ApiServiceOverrides { get; set; }

        ICommand FillFromWharfCommand { get; }

        string WharfStatus { get; }

        bool EnableNetworkLogging { get; set; }

        /// <summary>
        /// Expose a list of API's that can have detailed logging enabled for them.
        /// </summary>
        IList<IDetailedApiLoggingViewModel> DetailedApiLogging { get; set; }

        #region Tabs

        DiagnosticsTab CurrentTab { get; set; }

        DiagnosticsSubTab CurrentSubTab { get; set; }

        int SelectedTab { get; set; }

        int SelectedLogsSubTab { get; set; }

        int SelectedInternalToolsSubTab { get; set; }

        CustomTabItemViewModel StatusTab { get; }

        CustomTabItemViewModel LogsTab { get; }

        CustomTabItemViewModel InternalToolsTab { get; }

        CustomTabItemViewModel CacheTab { get; }

        CustomTabItemViewModel LatestMessagesSubTab { get; }

        CustomTabItemViewModel LoggingOptionsSubTab { get; }

        CustomTabItemViewModel LocalDataSubTab { get; }

        CustomTabItemViewModel ApiOverridesSubTab { get; }

        #endregion

        IExportLogsDialog ExportLogsDialog { get; }

        bool IsDeleteLogFilesButtonVisible { get; }

        bool IsCopyDiagnosticMessagesToClipboardButtonVisible { get; }

        Task ShowAsync();

        /// <summary>
        /// This overload also names the tab and sub-tab to open on, using the same enums as
        /// CurrentTab and CurrentSubTab.
        /// </summary>
        Task ShowAsync(DiagnosticsTab destinationTab, DiagnosticsSubTab destinationSubTab);

        bool Hide();
    }
}
