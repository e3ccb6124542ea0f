#pragma warning disable 1591

namespace ElbeLia.AI.Chat.UI.View {

    /// <summary>
    /// ErrorBubble: the loading that the markup compiler would generate from ErrorBubble.xaml.
    /// </summary>
    partial class ErrorBubble : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.Border ErrorBubbleBorder;
        internal global::System.Windows.Controls.TextBlock ErrorTextBlock;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/chat/ui/view/errorbubble.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.ErrorBubbleBorder = (global::System.Windows.Controls.Border)this.FindName("ErrorBubbleBorder");
            this.ErrorTextBlock = (global::System.Windows.Controls.TextBlock)this.FindName("ErrorTextBlock");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
