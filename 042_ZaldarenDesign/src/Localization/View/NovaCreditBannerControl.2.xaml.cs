#pragma warning disable 1591

namespace Zaldaren.Design.Localization.View {

    /// <summary>
    /// NovaCreditBannerControl: the fields and loading that the markup compiler would generate from NovaCreditBannerControl.xaml.
    /// </summary>
    partial class NovaCreditBannerControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.TextBlock BannerBodyText;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/localization/view/novacreditbannercontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.BannerBodyText = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
