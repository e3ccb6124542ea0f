#pragma warning disable 1591

namespace Zaldaren.Wpf.Controls {

    /// <summary>
    /// DefaultBadge: the loading that the markup compiler would generate from DefaultBadge.xaml.
    /// </summary>
    public partial class DefaultBadge : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.Border BadgeBorder;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/controls/defaultbadge.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.BadgeBorder = (global::System.Windows.Controls.Border)this.FindName("BadgeBorder");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
