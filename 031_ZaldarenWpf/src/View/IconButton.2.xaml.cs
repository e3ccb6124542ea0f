#pragma warning disable 1591

namespace Zaldaren.Wpf.View {

    /// <summary>
    /// IconButton: the loading that the markup compiler would generate from IconButton.xaml.
    /// </summary>
    public partial class IconButton : System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.Border border;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/iconbutton.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.border = (global::System.Windows.Controls.Border)this.FindName("border");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
