#pragma warning disable 1591

namespace Zaldaren.Design.Localization.Internal.UI {

    /// <summary>
    /// LocalizationTestOverrideEditorDialog: the fields and loading that the markup compiler would generate from LocalizationTestOverrideEditorDialog.xaml.
    /// </summary>
    partial class LocalizationTestOverrideEditorDialog : Zaldaren.Wpf.View.DialogWindow, System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.Label StatusLabel;

        internal System.Windows.Controls.Label PlanLabel;

        internal System.Windows.Controls.Label BillingModelLabel;

        internal System.Windows.Controls.Label UseLocalizationLabel;

        internal System.Windows.Controls.Label TranslateContentLabel;

        internal System.Windows.Controls.Label TermStartLabel;

        internal System.Windows.Controls.Label TermEndLabel;

        internal System.Windows.Controls.Label NovaCreditStatusLabel;

        internal System.Windows.Controls.Label LocalizationCreditSystemLabel;

        internal System.Windows.Controls.Label LocalizationPublishBillingResultLabel;

        internal System.Windows.Controls.Label IsTeamAdminLabel;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/localization/internal/ui/localizationtestoverrideeditordialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.StatusLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 2:
            this.PlanLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 3:
            this.BillingModelLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 4:
            this.UseLocalizationLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 5:
            this.TranslateContentLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 6:
            this.TermStartLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 7:
            this.TermEndLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 8:
            this.NovaCreditStatusLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 9:
            this.LocalizationCreditSystemLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 10:
            this.LocalizationPublishBillingResultLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 11:
            this.IsTeamAdminLabel = ((System.Windows.Controls.Label)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
