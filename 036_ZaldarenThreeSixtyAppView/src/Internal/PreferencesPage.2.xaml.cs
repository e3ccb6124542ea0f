#pragma warning disable 1591

namespace Zaldaren.ThreeSixty.App.View.Internal {

    /// <summary>
    /// PreferencesPage: the loading that the markup compiler would generate from PreferencesPage.xaml (the markup is not here).
    /// </summary>
    internal sealed partial class PreferencesPage : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.PasswordBox PasswordBox;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/internal/preferencespage.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.PasswordBox = (System.Windows.Controls.PasswordBox)this.FindName("PasswordBox");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
