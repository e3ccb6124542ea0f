#pragma warning disable 1591

namespace Zaldaren.Design.UI.AiAutoGenSettings {

    /// <summary>
    /// ImproveCourseAccessibilityDialog: the generated half of ImproveCourseAccessibilityDialog.xaml (its named elements).
    /// </summary>
    public partial class ImproveCourseAccessibilityDialog {

        internal System.Windows.Controls.CheckBox projectOpenCheckBox;

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/ui/aiautogensettings/improvecourseaccessibilitydialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}

#pragma warning restore 1591
