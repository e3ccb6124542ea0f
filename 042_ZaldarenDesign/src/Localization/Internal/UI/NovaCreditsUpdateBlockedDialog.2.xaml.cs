#pragma warning disable 1591

namespace Zaldaren.Design.Localization.Internal.UI {

    /// <summary>
    /// NovaCreditsUpdateBlockedDialog: the fields and loading that the markup compiler would generate from NovaCreditsUpdateBlockedDialog.xaml.
    /// </summary>
    partial class NovaCreditsUpdateBlockedDialog : Zaldaren.Wpf.View.DialogWindow, System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.TextBlock BodyText;

        internal Zaldaren.Wpf.View.LearnMoreLabel LearnMoreLink;

        internal System.Windows.Controls.Button OkButton;

        internal System.Windows.Controls.Button AddCreditsButton;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/localization/internal/ui/novacreditsupdateblockeddialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.BodyText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 2:
            this.LearnMoreLink = ((Zaldaren.Wpf.View.LearnMoreLabel)(target));
            return;
            case 3:
            this.OkButton = ((System.Windows.Controls.Button)(target));
            return;
            case 4:
            this.AddCreditsButton = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
