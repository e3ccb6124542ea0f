#pragma warning disable 1591

namespace Zaldaren.Design.UI.ClosedCaptionsOnImport {

    /// <summary>
    /// AiCaptionsImportDialog: the generated half of AiCaptionsImportDialog.xaml (its named elements).
    /// </summary>
    public partial class AiCaptionsImportDialog {

        internal System.Windows.Controls.CheckBox CheckBoxShowHidden;

        internal System.Windows.Controls.Label LabelShowHidden;

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/ui/closedcaptionsonimport/aicaptionsimportdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}

#pragma warning restore 1591
