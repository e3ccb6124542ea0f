#pragma warning disable 1591

namespace ElbeLia.AI.Chat.UI.View.ToolViews {

    /// <summary>
    /// UpdateThemeColorsToolView: the loading that the markup compiler would generate from UpdateThemeColorsToolView.xaml.
    /// </summary>
    partial class UpdateThemeColorsToolView : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.Primitives.ToggleButton ExpandToggle;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/chat/ui/view/toolviews/updatethemecolorstoolview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.ExpandToggle = (global::System.Windows.Controls.Primitives.ToggleButton)this.FindName("ExpandToggle");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
