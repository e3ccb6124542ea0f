#pragma warning disable 1591

namespace Zaldaren.Wpf.Controls.MarkdownViewer {

    /// <summary>
    /// MarkdownActionButton: the loading that the markup compiler would generate from MarkdownActionButton.xaml.
    /// </summary>
    public partial class MarkdownActionButton : System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.Button ActionButton;
        internal global::System.Windows.Controls.Border Chrome;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/controls/markdownviewer/markdownactionbutton.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.ActionButton = (global::System.Windows.Controls.Button)this.FindName("ActionButton");
            this.Chrome = (global::System.Windows.Controls.Border)this.FindName("Chrome");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
