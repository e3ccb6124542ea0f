#pragma warning disable 1591

namespace ElbeLia.AI.Audio.AudioV2.View {

    /// <summary>
    /// ZaldarenBadge: the loading that the markup compiler would generate from ZaldarenBadge.xaml.
    /// </summary>
    partial class ZaldarenBadge : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {


        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/audio/audiov2/view/zaldarenbadge.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
