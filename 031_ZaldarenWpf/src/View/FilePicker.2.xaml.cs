#pragma warning disable 1591

namespace Zaldaren.Wpf.View {

    /// <summary>
    /// FilePicker: the loading that the markup compiler would generate from FilePicker.xaml.
    /// </summary>
    public sealed partial class FilePicker : System.Windows.Markup.IComponentConnector {

        private global::System.Windows.Controls.Label LabelView;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/filepicker.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.LabelView = (global::System.Windows.Controls.Label)this.FindName("LabelView");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
