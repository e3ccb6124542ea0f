#pragma warning disable 1591

namespace ElbeLia.AI.Chat.UI.View.ToolViews {

    /// <summary>
    /// ChooseContentToolView: the loading that the markup compiler would generate from ChooseContentToolView.xaml.
    /// </summary>
    partial class ChooseContentToolView : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {


        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/chat/ui/view/toolviews/choosecontenttoolview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
