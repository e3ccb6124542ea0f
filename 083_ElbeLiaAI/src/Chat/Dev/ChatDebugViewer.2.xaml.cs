#pragma warning disable 1591

namespace ElbeLia.AI.Chat.Dev {

    /// <summary>
    /// ChatDebugViewer: the loading that the markup compiler would generate from ChatDebugViewer.xaml.
    /// </summary>
    partial class ChatDebugViewer : global::System.Windows.Window, System.Windows.Markup.IComponentConnector {


        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/chat/dev/chatdebugviewer.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
