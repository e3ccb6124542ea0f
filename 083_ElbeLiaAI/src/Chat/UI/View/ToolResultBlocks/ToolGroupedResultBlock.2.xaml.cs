#pragma warning disable 1591

namespace ElbeLia.AI.Chat.UI.View.ToolResultBlocks {

    /// <summary>
    /// ToolGroupedResultBlock: the loading that the markup compiler would generate from ToolGroupedResultBlock.xaml.
    /// </summary>
    partial class ToolGroupedResultBlock : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.Border HeaderBorder;
        internal global::System.Windows.Controls.Button UndoButton;
        internal global::System.Windows.Controls.Border FooterBorder;
        internal global::System.Windows.Controls.Button PreviewButton;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/chat/ui/view/toolresultblocks/toolgroupedresultblock.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.HeaderBorder = (global::System.Windows.Controls.Border)this.FindName("HeaderBorder");
            this.UndoButton = (global::System.Windows.Controls.Button)this.FindName("UndoButton");
            this.FooterBorder = (global::System.Windows.Controls.Border)this.FindName("FooterBorder");
            this.PreviewButton = (global::System.Windows.Controls.Button)this.FindName("PreviewButton");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
