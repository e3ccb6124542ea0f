#pragma warning disable 1591

namespace ElbeLia.AI.Chat.UI.View {

    /// <summary>
    /// HighlightRegion: the loading that the markup compiler would generate from HighlightRegion.xaml.
    /// </summary>
    partial class HighlightRegion : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.Grid Mask;
        internal global::System.Windows.Controls.Grid Highlight;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/chat/ui/view/highlightregion.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.Mask = (global::System.Windows.Controls.Grid)this.FindName("Mask");
            this.Highlight = (global::System.Windows.Controls.Grid)this.FindName("Highlight");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
