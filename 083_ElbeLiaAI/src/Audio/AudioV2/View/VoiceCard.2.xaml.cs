#pragma warning disable 1591

namespace ElbeLia.AI.Audio.AudioV2.View {

    /// <summary>
    /// VoiceCard: the loading that the markup compiler would generate from VoiceCard.xaml.
    /// </summary>
    partial class VoiceCard : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::Zaldaren.Wpf.View.BusySpinner FavoriteSpinner;
        internal global::Zaldaren.Wpf.View.BusySpinner UseSpinner;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/audio/audiov2/view/voicecard.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.FavoriteSpinner = (global::Zaldaren.Wpf.View.BusySpinner)this.FindName("FavoriteSpinner");
            this.UseSpinner = (global::Zaldaren.Wpf.View.BusySpinner)this.FindName("UseSpinner");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
