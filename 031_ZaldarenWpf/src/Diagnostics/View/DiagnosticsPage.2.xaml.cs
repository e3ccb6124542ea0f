#pragma warning disable 1591

namespace Zaldaren.Wpf.Diagnostics.View {

    /// <summary>
    /// DiagnosticsPage: the loading that the markup compiler would generate from DiagnosticsPage.xaml.
    /// </summary>
    public sealed partial class DiagnosticsPage : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.RadioButton TestsTab;
        internal global::System.Windows.Controls.RadioButton MessagesTab;
        internal global::System.Windows.Controls.RadioButton ToolsTab;
        internal global::System.Windows.Controls.RadioButton SelfServiceCacheTab;
        internal global::System.Windows.Controls.RadioButton LatestMessagesTab;
        internal global::System.Windows.Controls.RadioButton LoggingOptionsTab;
        internal global::System.Windows.Controls.RadioButton CacheOptionsTab;
        internal global::System.Windows.Controls.RadioButton ApiOverridesTab;
        internal global::System.Windows.Controls.StackPanel ToolsPanel;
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
            this.TestsTab = (global::System.Windows.Controls.RadioButton)this.FindName("TestsTab");
            this.MessagesTab = (global::System.Windows.Controls.RadioButton)this.FindName("MessagesTab");
            this.ToolsTab = (global::System.Windows.Controls.RadioButton)this.FindName("ToolsTab");
            this.SelfServiceCacheTab = (global::System.Windows.Controls.RadioButton)this.FindName("SelfServiceCacheTab");
            this.LatestMessagesTab = (global::System.Windows.Controls.RadioButton)this.FindName("LatestMessagesTab");
            this.LoggingOptionsTab = (global::System.Windows.Controls.RadioButton)this.FindName("LoggingOptionsTab");
            this.CacheOptionsTab = (global::System.Windows.Controls.RadioButton)this.FindName("CacheOptionsTab");
            this.ApiOverridesTab = (global::System.Windows.Controls.RadioButton)this.FindName("ApiOverridesTab");
            this.ToolsPanel = (global::System.Windows.Controls.StackPanel)this.FindName("ToolsPanel");
            this.SelfServiceCachePanel = (global::System.Windows.Controls.StackPanel)this.FindName("SelfServiceCachePanel");
            this.ExportLogsDialog = (global::Zaldaren.ThreeSixty.Design.Logging.View.ExportLogsDialog)this.FindName("ExportLogsDialog");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
