#pragma warning disable 1591

namespace ElbeLia.Ai.Audio.View {

    /// <summary>
    /// AiSearchBox: the loading that the markup compiler would generate from AiSearchBox.xaml.
    /// </summary>
    partial class AiSearchBox : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.TextBox SearchBox;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/ai/audio/view/aisearchbox.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.SearchBox = (global::System.Windows.Controls.TextBox)this.FindName("SearchBox");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
