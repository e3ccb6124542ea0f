#pragma warning disable 1591

namespace ElbeLia.AI.Chat.UI.View {

    /// <summary>
    /// AssistantBubble: the loading that the markup compiler would generate from AssistantBubble.xaml.
    /// </summary>
    partial class AssistantBubble : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.Grid BubbleGrid;
        internal global::Zaldaren.Wpf.Controls.MarkdownViewer.MarkdownViewer MessageMarkdownViewer;
        internal global::System.Windows.Controls.TextBlock ActivityStatusTextBlock;
        internal global::System.Windows.Controls.ItemsControl ToolViewItemsControl;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/chat/ui/view/assistantbubble.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.BubbleGrid = (global::System.Windows.Controls.Grid)this.FindName("BubbleGrid");
            this.MessageMarkdownViewer = (global::Zaldaren.Wpf.Controls.MarkdownViewer.MarkdownViewer)this.FindName("MessageMarkdownViewer");
            this.ActivityStatusTextBlock = (global::System.Windows.Controls.TextBlock)this.FindName("ActivityStatusTextBlock");
            this.ToolViewItemsControl = (global::System.Windows.Controls.ItemsControl)this.FindName("ToolViewItemsControl");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
