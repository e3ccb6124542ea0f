#pragma warning disable 1591

namespace ElbeLia.AI.Chat.UI.View.ToolViews {

    /// <summary>
    /// SlideGroup: the loading that the markup compiler would generate from SlideGroup.xaml.
    /// </summary>
    partial class SlideGroup : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {


        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/chat/ui/view/toolviews/slidegroup.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
