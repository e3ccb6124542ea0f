#pragma warning disable 1591

namespace Zaldaren.ThreeSixty.Design.Diagnostics.View {

    /// <summary>
    /// DiagnosticsDialog: the loading that the markup compiler would generate from DiagnosticsDialog.xaml.
    /// </summary>
    public partial class DiagnosticsDialog : System.Windows.Markup.IComponentConnector {

        internal global::Zaldaren.ThreeSixty.Design.Diagnostics.View.DiagnosticsPage DiagnosticsPage;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/diagnostics/view/diagnosticsdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.DiagnosticsPage = (global::Zaldaren.ThreeSixty.Design.Diagnostics.View.DiagnosticsPage)this.FindName("DiagnosticsPage");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
