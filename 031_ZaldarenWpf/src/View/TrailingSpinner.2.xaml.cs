#pragma warning disable 1591

namespace Zaldaren.Wpf.View {

    /// <summary>
    /// TrailingSpinner: the loading that the markup compiler would generate from TrailingSpinner.xaml (the markup is not here).
    /// </summary>
    public partial class TrailingSpinner : System.Windows.Markup.IComponentConnector {

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/trailingspinner.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
