#pragma warning disable 1591

namespace Zaldaren.Wpf.View {

    /// <summary>
    /// LinkMessageBox: the loading that the markup compiler would generate from LinkMessageBox.xaml.
    /// </summary>
    public sealed partial class LinkMessageBox : global::System.Windows.Window, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.StackPanel OneButtonPanel;
        internal global::System.Windows.Controls.StackPanel TwoButtonPanel;
        internal global::System.Windows.Controls.Button AffirmativeButton;
        internal global::System.Windows.Controls.Button NegativeButton;
        internal global::System.Windows.Controls.Image Image;
        internal global::System.Windows.Controls.TextBlock Message;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/linkmessagebox.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.OneButtonPanel = (global::System.Windows.Controls.StackPanel)this.FindName("OneButtonPanel");
            this.TwoButtonPanel = (global::System.Windows.Controls.StackPanel)this.FindName("TwoButtonPanel");
            this.AffirmativeButton = (global::System.Windows.Controls.Button)this.FindName("AffirmativeButton");
            this.NegativeButton = (global::System.Windows.Controls.Button)this.FindName("NegativeButton");
            this.Image = (global::System.Windows.Controls.Image)this.FindName("Image");
            this.Message = (global::System.Windows.Controls.TextBlock)this.FindName("Message");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
