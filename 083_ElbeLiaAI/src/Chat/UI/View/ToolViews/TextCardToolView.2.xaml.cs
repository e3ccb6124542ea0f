#pragma warning disable 1591

namespace ElbeLia.AI.Chat.UI.View.ToolViews {

    /// <summary>
    /// TextCardToolView: the loading that the markup compiler would generate from TextCardToolView.xaml.
    /// </summary>
    partial class TextCardToolView : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.TextBlock ErrorTextBlock;
        internal global::System.Windows.Controls.Button InsertOnlyButton;
        internal global::System.Windows.Controls.Button ReplaceMenuInsertButton;
        internal global::System.Windows.Controls.Primitives.ToggleButton ReplaceMenuToggle;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/chat/ui/view/toolviews/textcardtoolview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.ErrorTextBlock = (global::System.Windows.Controls.TextBlock)this.FindName("ErrorTextBlock");
            this.InsertOnlyButton = (global::System.Windows.Controls.Button)this.FindName("InsertOnlyButton");
            this.ReplaceMenuInsertButton = (global::System.Windows.Controls.Button)this.FindName("ReplaceMenuInsertButton");
            this.ReplaceMenuToggle = (global::System.Windows.Controls.Primitives.ToggleButton)this.FindName("ReplaceMenuToggle");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
