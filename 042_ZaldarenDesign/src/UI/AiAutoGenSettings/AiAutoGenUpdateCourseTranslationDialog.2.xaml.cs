#pragma warning disable 1591

namespace Zaldaren.Design.UI.AiAutoGenSettings {

    /// <summary>
    /// AiAutoGenUpdateCourseTranslationDialog: the generated half of AiAutoGenUpdateCourseTranslationDialog.xaml (its named elements).
    /// </summary>
    public partial class AiAutoGenUpdateCourseTranslationDialog {

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/ui/aiautogensettings/aiautogenupdatecoursetranslationdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}

#pragma warning restore 1591
