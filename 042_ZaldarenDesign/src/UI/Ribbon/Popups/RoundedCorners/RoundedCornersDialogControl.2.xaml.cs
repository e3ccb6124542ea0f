#pragma warning disable 1591

namespace Zaldaren.Design.UI.Ribbon.Popups.RoundedCorners {

    /// <summary>
    /// RoundedCornersDialogControl: the fields and loading that the markup compiler would generate from RoundedCornersDialogControl.xaml.
    /// </summary>
    partial class RoundedCornersDialogControl : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.RadioButton LinkButton;

        internal System.Windows.Controls.RadioButton UnlinkButton;

        internal System.Windows.Controls.CheckBox PercentageCheckBox;

        internal System.Windows.Controls.Label PercentageLabel;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/ui/ribbon/popups/roundedcorners/roundedcornersdialogcontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.LinkButton = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 2:
            this.UnlinkButton = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 3:
            this.PercentageCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 4:
            this.PercentageLabel = ((System.Windows.Controls.Label)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
