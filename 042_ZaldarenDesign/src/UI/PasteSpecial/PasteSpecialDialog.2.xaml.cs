#pragma warning disable 1591

namespace Zaldaren.Design.UI.PasteSpecial {

    /// <summary>
    /// PasteSpecialDialog: the generated half of PasteSpecialDialog.xaml (its named elements).
    /// </summary>
    internal partial class PasteSpecialDialog {

        internal System.Windows.Controls.CheckBox KeepDurationCheckBox;

        internal System.Windows.Controls.CheckBox KeepStartTimeCheckBox;

        internal System.Windows.Controls.CheckBox KeepAnimationsCheckBox;

        internal System.Windows.Controls.CheckBox KeepTriggersCheckBox;

        internal System.Windows.Controls.StackPanel OneButtonPanel;

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/ui/pastespecial/pastespecialdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}

#pragma warning restore 1591
