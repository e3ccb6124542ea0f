#pragma warning disable 1591

namespace Zaldaren.Design.Localization.Internal.UI {

    /// <summary>
    /// OutOfCreditsDialog: the fields and loading that the markup compiler would generate from OutOfCreditsDialog.xaml.
    /// </summary>
    partial class OutOfCreditsDialog : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.TextBlock BodyText;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/localization/internal/ui/outofcreditsdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.BodyText = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
