#pragma warning disable 1591

namespace ElbeLia.AI.Chat.UI.View {

    /// <summary>
    /// ChatAttachment: the loading that the markup compiler would generate from ChatAttachment.xaml.
    /// </summary>
    partial class ChatAttachment : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {


        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/chat/ui/view/chatattachment.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
