#pragma warning disable 1591

namespace ElbeLia.AI.Audio.AudioV2.View {

    /// <summary>
    /// TtsControl: the loading that the markup compiler would generate from TtsControl.xaml.
    /// </summary>
    partial class TtsControl : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.TextBlock VoiceLabel;
        internal global::System.Windows.Controls.ComboBox VoicesComboBox;
        internal global::ElbeLia.AI.Audio.View.AiSearchBox AiSearchBox;
        internal global::System.Windows.Controls.ScrollViewer ItemsViewer;
        internal global::System.Windows.Controls.TextBlock TtsTextLabel;
        internal global::ElbeLia.AI.View.AiMagicTextBox MagicTextBox;
        internal global::System.Windows.Controls.Primitives.ToggleButton AdvancedSettingsToggle;
        internal global::System.Windows.Controls.ColumnDefinition LabelColumn;
        internal global::System.Windows.Controls.ColumnDefinition FieldColumn;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/audio/audiov2/view/ttscontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.VoiceLabel = (global::System.Windows.Controls.TextBlock)this.FindName("VoiceLabel");
            this.VoicesComboBox = (global::System.Windows.Controls.ComboBox)this.FindName("VoicesComboBox");
            this.AiSearchBox = (global::ElbeLia.AI.Audio.View.AiSearchBox)this.FindName("AiSearchBox");
            this.ItemsViewer = (global::System.Windows.Controls.ScrollViewer)this.FindName("ItemsViewer");
            this.TtsTextLabel = (global::System.Windows.Controls.TextBlock)this.FindName("TtsTextLabel");
            this.MagicTextBox = (global::ElbeLia.AI.View.AiMagicTextBox)this.FindName("MagicTextBox");
            this.AdvancedSettingsToggle = (global::System.Windows.Controls.Primitives.ToggleButton)this.FindName("AdvancedSettingsToggle");
            this.LabelColumn = (global::System.Windows.Controls.ColumnDefinition)this.FindName("LabelColumn");
            this.FieldColumn = (global::System.Windows.Controls.ColumnDefinition)this.FindName("FieldColumn");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
