#pragma warning disable 1591

namespace Zaldaren.ThreeSixty.Design.Logging.View {

    /// <summary>
    /// ExportLogsDialog: the loading that the markup compiler would generate from ExportLogsDialog.xaml.
    /// </summary>
    internal sealed partial class ExportLogsDialog : System.Windows.Markup.IComponentConnector {

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/logging/view/exportlogsdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
