#pragma warning disable 1591

namespace Zaldaren.Wpf.Controls.MarkdownViewer {

    /// <summary>
    /// MarkdownCodeBlock: the loading that the markup compiler would generate from MarkdownCodeBlock.xaml.
    /// </summary>
    public partial class MarkdownCodeBlock : System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.Primitives.ToggleButton CollapseToggle;
        internal global::Zaldaren.Wpf.Controls.MarkdownViewer.MarkdownTextEditor TextEditor;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/controls/markdownviewer/markdowncodeblock.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.CollapseToggle = (global::System.Windows.Controls.Primitives.ToggleButton)this.FindName("CollapseToggle");
            this.TextEditor = (global::Zaldaren.Wpf.Controls.MarkdownViewer.MarkdownTextEditor)this.FindName("TextEditor");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
