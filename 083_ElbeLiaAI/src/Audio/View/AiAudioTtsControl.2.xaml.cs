#pragma warning disable 1591

namespace ElbeLia.AI.Audio.View {

    /// <summary>
    /// AiAudioTtsControl: the loading that the markup compiler would generate from AiAudioTtsControl.xaml.
    /// </summary>
    partial class AiAudioTtsControl : global::Zaldaren.Wpf.View.AnimatedUserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.ComboBox VoicesComboBox;
        internal global::System.Windows.Controls.Primitives.Popup PART_Popup;
        internal global::ElbeLia.Ai.Audio.View.AiSearchBox AiSearchBox;
        internal global::System.Windows.Controls.ScrollViewer ItemsViewer;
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
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/audio/view/aiaudiottscontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.VoicesComboBox = (global::System.Windows.Controls.ComboBox)this.FindName("VoicesComboBox");
            this.PART_Popup = (global::System.Windows.Controls.Primitives.Popup)this.FindName("PART_Popup");
            this.AiSearchBox = (global::ElbeLia.Ai.Audio.View.AiSearchBox)this.FindName("AiSearchBox");
            this.ItemsViewer = (global::System.Windows.Controls.ScrollViewer)this.FindName("ItemsViewer");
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
