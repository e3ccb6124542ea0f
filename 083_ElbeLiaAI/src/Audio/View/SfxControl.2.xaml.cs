#pragma warning disable 1591

namespace ElbeLia.AI.Audio.View {

    /// <summary>
    /// SfxControl: the loading that the markup compiler would generate from SfxControl.xaml.
    /// </summary>
    partial class SfxControl : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.TextBlock SfxTextLabel;
        internal global::ElbeLia.AI.View.AiMagicTextBox MagicTextBox;
        internal global::System.Windows.Controls.TextBlock DurationLabel;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/audio/view/sfxcontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.SfxTextLabel = (global::System.Windows.Controls.TextBlock)this.FindName("SfxTextLabel");
            this.MagicTextBox = (global::ElbeLia.AI.View.AiMagicTextBox)this.FindName("MagicTextBox");
            this.DurationLabel = (global::System.Windows.Controls.TextBlock)this.FindName("DurationLabel");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
