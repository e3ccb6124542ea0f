#pragma warning disable 1591

namespace Zaldaren.Design.UI.Ribbon.Popups.RoundedCorners {

    /// <summary>
    /// RoundedCornersOptionsControl: the generated half of RoundedCornersOptionsControl.xaml (its named elements).
    /// </summary>
    public partial class RoundedCornersOptionsControl {

        internal System.Windows.Controls.RadioButton LinkButton;

        internal System.Windows.Controls.RadioButton UnlinkButton;

        internal System.Windows.Controls.CheckBox PercentageCheckBox;

        internal System.Windows.Controls.Label PercentageLabel;

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/ui/ribbon/popups/roundedcorners/roundedcornersoptionscontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}

#pragma warning restore 1591
