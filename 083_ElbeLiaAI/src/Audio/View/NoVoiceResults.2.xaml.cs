#pragma warning disable 1591

namespace ElbeLia.AI.Audio.View {

    /// <summary>
    /// NoVoiceResults: the loading that the markup compiler would generate from NoVoiceResults.xaml.
    /// </summary>
    partial class NoVoiceResults : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {


        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/audio/view/novoiceresults.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
