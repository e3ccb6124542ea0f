#pragma warning disable 1591

namespace Zaldaren.Wpf.View {

    /// <summary>
    /// BusySpinner: the loading that the markup compiler would generate from BusySpinner.xaml (the markup is not here).
    /// </summary>
    public partial class BusySpinner : System.Windows.Markup.IComponentConnector {

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/busyspinner.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
