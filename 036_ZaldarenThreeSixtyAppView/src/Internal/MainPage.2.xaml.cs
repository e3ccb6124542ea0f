#pragma warning disable 1591

namespace Zaldaren.ThreeSixty.App.View.Internal {

    /// <summary>
    /// MainPage: the loading that the markup compiler would generate from MainPage.xaml (the markup is not here).
    /// </summary>
    internal sealed partial class MainPage : System.Windows.Markup.IComponentConnector {

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/internal/mainpage.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
