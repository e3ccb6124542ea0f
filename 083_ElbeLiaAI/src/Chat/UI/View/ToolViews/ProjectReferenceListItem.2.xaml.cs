#pragma warning disable 1591

namespace ElbeLia.AI.Chat.UI.View.ToolViews {

    /// <summary>
    /// ProjectReferenceListItem: the loading that the markup compiler would generate from ProjectReferenceListItem.xaml.
    /// </summary>
    partial class ProjectReferenceListItem : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.TextBlock SummaryText;
        internal global::System.Windows.Controls.TextBlock PlainSummaryText;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/chat/ui/view/toolviews/projectreferencelistitem.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.SummaryText = (global::System.Windows.Controls.TextBlock)this.FindName("SummaryText");
            this.PlainSummaryText = (global::System.Windows.Controls.TextBlock)this.FindName("PlainSummaryText");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
