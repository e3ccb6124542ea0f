#pragma warning disable 1591

namespace ElbeLia.AI.View {

    /// <summary>
    /// AiMagicTextBox: the loading that the markup compiler would generate from AiMagicTextBox.xaml.
    /// </summary>
    partial class AiMagicTextBox : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.TextBox TextBox;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/aimagictextbox.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.TextBox = (global::System.Windows.Controls.TextBox)this.FindName("TextBox");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
