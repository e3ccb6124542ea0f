#pragma warning disable 1591

namespace ElbeLia.AI.Chat.UI.View.ToolViews {

    /// <summary>
    /// JavaScriptTriggerToolView: the loading that the markup compiler would generate from JavaScriptTriggerToolView.xaml.
    /// </summary>
    partial class JavaScriptTriggerToolView : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::Zaldaren.Wpf.Controls.MarkdownViewer.MarkdownTextEditor TextEditor;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/chat/ui/view/toolviews/javascripttriggertoolview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.TextEditor = (global::Zaldaren.Wpf.Controls.MarkdownViewer.MarkdownTextEditor)this.FindName("TextEditor");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
