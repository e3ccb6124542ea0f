/*
 * Supplies fixed values so a diagnostics page can be shown in a designer without live services.
 * Status is always Success, progress sits at 50, there are no API groups, and internal tools
 * report as enabled. The commands are null or left unset, and ShowAsync and Hide do nothing,
 * returning at once. Several getters build a fresh object on every read. ClearCacheOptions maps
 * each CacheType value to false, so a change made to the returned dictionary is gone on the next
 * read, and ExportLogsDialog hands out a new hidden dialog each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Caching;
using Zaldaren.ThreeSixty.Design.Logging.ViewModel;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    /// <summary>
    /// A dummy instance of an <see cref="IDiagnosticsPage" /> providing a shell for design-time
    /// viewing.
    /// </summary>
    public class DummyDiagnosticsPage : IDiagnosticsPage
    {
        /// <inheritdoc/>
        public bool AreInternalDiagnosticToolsEnabled => true;

        /// <inheritdoc/>
        public IApiDiagnosticGroup[] ApiDiagnosticGroups => Array.Empty<IApiDiagnosticGroup>();

        /// <inheritdoc/>
        public int TestProgressValue => 50;

        /// <inheritdoc/>
        public ApiDiagnosticStatus OverallStatus => ApiDiagnosticStatus.Success;

        /// <inheritdoc/>
        public ICommand ConnectionFailureLearnMoreCommand { get; } = null!;

        /// <inheritdoc/>
        public ILoadingAnimation LoadingAnimation { get; } = null!;

        /// <inheritdoc/>
        public ICommand ExportLogsCommand { get; }

        /// <inheritdoc/>
        public ICommand ClearLocalAssetsCommand { get; }

        /// <inheritdoc/>
        public ICommand ClearCacheCommand { get; }

        /// <inheritdoc/>
        public ICommand CopyResultsToClipboardCommand { get; } = null!;

        /// <inheritdoc/>
        public ICommand CopyMessagesToClipboardCommand { get; } = null!;

        /// <inheritdoc/>
        public ICommand DeleteLogsCommand { get; } = null!;

        /// <inheritdoc/>
        public ICommand ClearMessagesCommand { get; } = null!;

        /// <inheritdoc/>
        public ICommand SelectAllCacheOptionsCommand { get; } = null!;

        /// <inheritdoc/>
        public ICommand UpdateSelectAllCacheOptionsStateCommand { get; } = null!;

        /// <inheritdoc/>
        public ICommand RefreshCommand { get; } = null!;

        /// <inheritdoc/>
        public bool IsClearCacheOptionsSelectAllChecked { get; } = false;

        /// <inheritdoc/>
        public IDictionary<CacheType, bool> ClearCacheOptions
            => Enum.GetValues(typeof(CacheType))
                .OfType<CacheType>()
                .ToDictionary(ct => ct, _ => false);

        /// <inheritdoc/>
        public IEnumerable<ILogMessageViewModel> RecentDiagnosticLogMessages
        {
            // Enumerable.Repeat yields the same single instance five times, so the list shows five
            // identical rows. Each read builds a new sequence and a new instance.
            get => Enumerable.Repeat(new DummyLogMessageViewModel(), 5);
            // The setter discards any assigned value so that bindings can write without error, and
            // the getter keeps returning the same five dummy messages.
            set { }
        }

        /// <inheritdoc/>
        public IList<IApiUriOverrideViewModel> ApiUriOverrides { get; set; } = null!;

        /// <inheritdoc/>
        public bool EnableNetworkLogging { get; set; }

        /// <inheritdoc/>
        public IList<IDetailedApiLoggingViewModel> DetailedApiLogging { get; set; } = null!;

        /// <inheritdoc/>
        public DiagnosticsTab CurrentTab { get; set; }

        /// <inheritdoc/>
        public DiagnosticsSubTab CurrentSubTab { get; set; }

        /// <inheritdoc/>
        public IExportLogsDialog ExportLogsDialog => new DummyExportLogsDialog();

        /// <inheritdoc/>
        public bool IsDeleteLogFilesButtonVisible { get; }

        /// <inheritdoc/>
        public bool IsCopyDiagnosticMessagesToClipboardButtonVisible { get; }

        /// <inheritdoc/>
        public event EventHandler? Shown;

        /// <inheritdoc/>
        public event EventHandler? Hidden;

        /// <inheritdoc/>
        public Task ShowAsync() => Task.CompletedTask;

        /// <inheritdoc/>
        public Task ShowAsync(DiagnosticsTab destinationTab, DiagnosticsSubTab destinationSubTab) => Task.CompletedTask;

        /// <inheritdoc/>
        public void Hide() { }

        /// <summary>
        /// Represents an export dialog that stays hidden: its progress values are defaults, its
        /// commands are null, and Show does nothing, so a layout can refer to the dialog without
        /// ever displaying it.
        /// </summary>
        private class DummyExportLogsDialog : IExportLogsDialog
        {
            /// <inheritdoc/>
            public Visibility Visibility => Visibility.Hidden;

            /// <inheritdoc/>
            public ICommand ExportCommand { get; } = null!;

            /// <inheritdoc/>
            public ICommand CancelCommand { get; } = null!;

            /// <inheritdoc/>
            public ICommand LearnMoreCommand { get; } = null!;

            /// <inheritdoc/>
            public int ProgressValue { get; }

            /// <inheritdoc/>
            public bool ProgressVisible { get; }

            /// <inheritdoc/>
            public string ZipFilename { get; }

            /// <inheritdoc/>
            public void Show()
            {
            }
        }

        /// <summary>
        /// Gives fixed text for each field of a log row, while Timestamp reads DateTime.Now each
        /// time it is accessed and formats it as a long date, so the designer shows the current day
        /// rather than a fixed time.
        /// </summary>
        private class DummyLogMessageViewModel : ILogMessageViewModel
        {
            /// <inheritdoc/>
            public string Message => "This is raw test data.";

            /// <inheritdoc/>
            public string Timestamp => DateTime.Now.ToLongDateString();

            /// <inheritdoc/>
            public string Title => "Test Data";

            /// <inheritdoc/>
            public string Uri => "https://www.sample-site.example";
        }
    }
}
