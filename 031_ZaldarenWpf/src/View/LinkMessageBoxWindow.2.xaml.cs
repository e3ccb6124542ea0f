#pragma warning disable 1591

namespace Zaldaren.Wpf.View {

    /// <summary>
    /// LinkMessageBoxWindow: the loading that the markup compiler would generate from LinkMessageBoxWindow.xaml (the markup is not here).
    /// </summary>
    public sealed partial class LinkMessageBoxWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.StackPanel OneButtonPanel;
        internal System.Windows.Controls.StackPanel TwoButtonPanel;
        internal System.Windows.Controls.Button AffirmativeButton;
        internal System.Windows.Controls.Button NegativeButton;
        internal System.Windows.Controls.Image Image;
        internal System.Windows.Controls.TextBlock Message;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/linkmessageboxwindow.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.OneButtonPanel = (System.Windows.Controls.StackPanel)this.FindName("OneButtonPanel");
            this.TwoButtonPanel = (System.Windows.Controls.StackPanel)this.FindName("TwoButtonPanel");
            this.AffirmativeButton = (System.Windows.Controls.Button)this.FindName("AffirmativeButton");
            this.NegativeButton = (System.Windows.Controls.Button)this.FindName("NegativeButton");
            this.Image = (System.Windows.Controls.Image)this.FindName("Image");
            this.Message = (System.Windows.Controls.TextBlock)this.FindName("Message");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
