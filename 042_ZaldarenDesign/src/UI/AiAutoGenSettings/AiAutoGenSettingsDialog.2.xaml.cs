#pragma warning disable 1591

namespace Zaldaren.Design.UI.AiAutoGenSettings {

    /// <summary>
    /// AiAutoGenSettingsDialog: the generated half of AiAutoGenSettingsDialog.xaml (its named elements).
    /// </summary>
    public partial class AiAutoGenSettingsDialog {

        internal System.Windows.Controls.CheckBox CheckBoxAutoCaptionGen;

        internal System.Windows.Controls.Label LabelAutoCaptionGen;

        internal System.Windows.Controls.CheckBox CheckBoxAutoAltTextGen;

        internal System.Windows.Controls.Label LabelShowAutoAltTextGen;

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/ui/aiautogensettings/aiautogensettingsdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}

#pragma warning restore 1591
