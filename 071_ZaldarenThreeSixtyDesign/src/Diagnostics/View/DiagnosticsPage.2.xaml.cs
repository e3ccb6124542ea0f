#pragma warning disable 1591

namespace Zaldaren.ThreeSixty.Design.Diagnostics.View {

    /// <summary>
    /// DiagnosticsPage: the loading that the markup compiler would generate from DiagnosticsPage.xaml.
    /// </summary>
    public sealed partial class DiagnosticsPage : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.StackPanel ToolsPanel;
        internal global::System.Windows.Controls.ItemsControl apiServiceOverrideRows;
        internal global::System.Windows.Controls.StackPanel SelfServiceCachePanel;
        internal global::Zaldaren.ThreeSixty.Design.Logging.View.ExportLogsDialog ExportLogsDialog;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/diagnostics/view/diagnosticspage.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.ToolsPanel = (global::System.Windows.Controls.StackPanel)this.FindName("ToolsPanel");
            this.apiServiceOverrideRows = (global::System.Windows.Controls.ItemsControl)this.FindName("apiServiceOverrideRows");
            this.SelfServiceCachePanel = (global::System.Windows.Controls.StackPanel)this.FindName("SelfServiceCachePanel");
            this.ExportLogsDialog = (global::Zaldaren.ThreeSixty.Design.Logging.View.ExportLogsDialog)this.FindName("ExportLogsDialog");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
