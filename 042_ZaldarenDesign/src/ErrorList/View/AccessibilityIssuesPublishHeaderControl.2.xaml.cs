#pragma warning disable 1591

namespace Zaldaren.Design.ErrorList.View {

    /// <summary>
    /// AccessibilityIssuesPublishHeaderControl: the fields and loading that the markup compiler would generate from AccessibilityIssuesPublishHeaderControl.xaml.
    /// </summary>
    partial class AccessibilityIssuesPublishHeaderControl : System.Windows.Markup.IComponentConnector {

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/errorlist/view/accessibilityissuespublishheadercontrol.xaml", System.UriKind.Relative);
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
