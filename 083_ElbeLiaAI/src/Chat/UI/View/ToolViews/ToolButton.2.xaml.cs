#pragma warning disable 1591

namespace ElbeLia.AI.Chat.UI.View.ToolViews {

    /// <summary>
    /// ToolButton: the loading that the markup compiler would generate from ToolButton.xaml.
    /// </summary>
    partial class ToolButton : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.Border SplitChromeRoot;
        internal global::System.Windows.Controls.Grid SplitContentGrid;
        internal global::System.Windows.Controls.Border SplitLeftFillOverlay;
        internal global::System.Windows.Controls.Border SplitRightFillOverlay;
        internal global::System.Windows.Controls.Button SplitPrimaryButton;
        internal global::System.Windows.Controls.Primitives.ToggleButton SplitDropToggle;
        internal global::System.Windows.Controls.Primitives.Popup SplitMenuPopup;
        internal global::System.Windows.Controls.ListBox SplitMenuListBox;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/chat/ui/view/toolviews/toolbutton.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.SplitChromeRoot = (global::System.Windows.Controls.Border)this.FindName("SplitChromeRoot");
            this.SplitContentGrid = (global::System.Windows.Controls.Grid)this.FindName("SplitContentGrid");
            this.SplitLeftFillOverlay = (global::System.Windows.Controls.Border)this.FindName("SplitLeftFillOverlay");
            this.SplitRightFillOverlay = (global::System.Windows.Controls.Border)this.FindName("SplitRightFillOverlay");
            this.SplitPrimaryButton = (global::System.Windows.Controls.Button)this.FindName("SplitPrimaryButton");
            this.SplitDropToggle = (global::System.Windows.Controls.Primitives.ToggleButton)this.FindName("SplitDropToggle");
            this.SplitMenuPopup = (global::System.Windows.Controls.Primitives.Popup)this.FindName("SplitMenuPopup");
            this.SplitMenuListBox = (global::System.Windows.Controls.ListBox)this.FindName("SplitMenuListBox");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
