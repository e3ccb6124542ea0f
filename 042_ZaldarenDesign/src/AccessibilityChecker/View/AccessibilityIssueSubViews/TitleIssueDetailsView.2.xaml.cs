#pragma warning disable 1591

namespace Zaldaren.Design.AccessibilityChecker.View.AccessibilityIssueSubViews {

    /// <summary>
    /// TitleIssueDetailsView: the generated half of TitleIssueDetailsView.xaml (its named elements).
    /// </summary>
    public partial class TitleIssueDetailsView : System.Windows.Controls.UserControl {

        internal System.Windows.Controls.Separator DetailsSeparator;

        internal System.Windows.Controls.Image ThumbnailImage;

        internal System.Windows.Controls.Label TitleLabel;

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/accessibilitychecker/view/accessibilityissuesubviews/titleissuedetailsview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}

#pragma warning restore 1591
