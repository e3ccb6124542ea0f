#pragma warning disable 1591

namespace Zaldaren.Design.UI.AutoRecovery {

    /// <summary>
    /// AutoRecoveryForm: the generated half of AutoRecoveryForm.xaml (its named elements).
    /// </summary>
    public partial class AutoRecoveryForm {

        internal System.Windows.Controls.TextBlock AvailableFilesLabel;

        internal System.Windows.Controls.ListBox RecoveredList;

        internal System.Windows.Controls.Border ItemBorder;

        internal System.Windows.Controls.Border ButtonTray;

        internal System.Windows.Controls.StackPanel OneButtonPanel;

        internal System.Windows.Controls.Border Header;

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/ui/autorecovery/autorecoveryform.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}

#pragma warning restore 1591
