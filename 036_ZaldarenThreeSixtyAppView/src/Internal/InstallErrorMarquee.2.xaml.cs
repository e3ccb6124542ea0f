#pragma warning disable 1591

namespace Zaldaren.ThreeSixty.App.View.Internal {

    /// <summary>
    /// InstallErrorMarquee: the loading that the markup compiler would generate from InstallErrorMarquee.xaml (the markup is not here).
    /// </summary>
    internal sealed partial class InstallErrorMarquee : System.Windows.Markup.IComponentConnector {

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/internal/installerrormarquee.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
