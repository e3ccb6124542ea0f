#pragma warning disable 1591

namespace ElbeLia.AI.Chat.UI.View.ToolResultBlocks {

    /// <summary>
    /// JavaScriptTriggerToolResultBlock: the loading that the markup compiler would generate from JavaScriptTriggerToolResultBlock.xaml.
    /// </summary>
    partial class JavaScriptTriggerToolResultBlock : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.Primitives.ToggleButton ExpanderToggle;
        internal global::Zaldaren.Wpf.Controls.MarkdownViewer.MarkdownTextEditor TextEditor;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/chat/ui/view/toolresultblocks/javascripttriggertoolresultblock.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.ExpanderToggle = (global::System.Windows.Controls.Primitives.ToggleButton)this.FindName("ExpanderToggle");
            this.TextEditor = (global::Zaldaren.Wpf.Controls.MarkdownViewer.MarkdownTextEditor)this.FindName("TextEditor");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
