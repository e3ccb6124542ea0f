#pragma warning disable 1591

namespace ElbeLia.AI.View {

    /// <summary>
    /// AiLabelWithInfo: the loading that the markup compiler would generate from AiLabelWithInfo.xaml.
    /// </summary>
    partial class AiLabelWithInfo : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {


        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/ailabelwithinfo.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
