#pragma warning disable 1591

namespace Zaldaren.Wpf.View {

    /// <summary>
    /// TextPopupButton: the loading that the markup compiler would generate from TextPopupButton.xaml (the markup is not here).
    /// </summary>
    public sealed partial class TextPopupButton : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.Primitives.Popup TextPopup;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/textpopupbutton.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.TextPopup = (System.Windows.Controls.Primitives.Popup)this.FindName("TextPopup");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
