#pragma warning disable 1591

namespace Zaldaren.Wpf.View {

    /// <summary>
    /// ErrorReportWindow: the loading that the markup compiler would generate from ErrorReportWindow.xaml.
    /// </summary>
    internal sealed partial class ErrorReportWindow : System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.TextBlock DetailsLabel;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/errorreportwindow.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.DetailsLabel = (global::System.Windows.Controls.TextBlock)this.FindName("DetailsLabel");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
