#pragma warning disable 1591

namespace Zaldaren.Design.AccessibilityChecker.View.AccessibilityIssueSubViews {

    /// <summary>
    /// CaptionsIssueDetailsView: the generated half of CaptionsIssueDetailsView.xaml (its named elements).
    /// </summary>
    public partial class CaptionsIssueDetailsView : System.Windows.Controls.UserControl {

        internal System.Windows.Controls.Separator DetailsSeparator;

        internal System.Windows.Controls.Image ThumbnailImage;

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/accessibilitychecker/view/accessibilityissuesubviews/captionsissuedetailsview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}

#pragma warning restore 1591
