#pragma warning disable 1591

namespace Zaldaren.Design.Localization.Internal.UI {

    /// <summary>
    /// OutOfCreditsCreatorDialog: the fields and loading that the markup compiler would generate from OutOfCreditsCreatorDialog.xaml.
    /// </summary>
    partial class OutOfCreditsCreatorDialog : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.TextBlock BodyText;

        internal System.Windows.Controls.TextBlock YourAdminLabel;

        internal System.Windows.Media.ImageBrush AvatarBrush;

        internal System.Windows.Controls.Button EmailAdminButton;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/localization/internal/ui/outofcreditscreatordialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.BodyText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 2:
            this.YourAdminLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 3:
            this.AvatarBrush = ((System.Windows.Media.ImageBrush)(target));
            return;
            case 4:
            this.EmailAdminButton = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
