#pragma warning disable 1591

namespace Zaldaren.Design.Localization.View {

    /// <summary>
    /// LocalizationDemoPublishHeaderControl: the fields and loading that the markup compiler would generate from LocalizationDemoPublishHeaderControl.xaml.
    /// </summary>
    partial class LocalizationDemoPublishHeaderControl : System.Windows.Markup.IComponentConnector {

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/localization/view/localizationdemopublishheadercontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            }
            this._contentLoaded = true;
        }
    }
}
