#pragma warning disable 1591

namespace Zaldaren.Design.AccessibilityChecker.View.AccessibilityIssueSubViews {

    /// <summary>
    /// ButtonFixIssueDetailsView: the generated half of ButtonFixIssueDetailsView.xaml (its named elements).
    /// </summary>
    public partial class ButtonFixIssueDetailsView {

        internal System.Windows.Controls.Separator DetailsTopSeparator;

        internal System.Windows.Controls.ScrollViewer DetailScrollViewer;

        internal Zaldaren.Wpf.Controls.MarkdownTextBlock SolutionText;

        internal System.Windows.Controls.Image FixItScreenshot;

        internal System.Windows.Controls.Separator DetailsBottomSeparator;

        internal System.Windows.Controls.Button AutoFixButton;

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/accessibilitychecker/view/accessibilityissuesubviews/buttonfixissuedetailsview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}

#pragma warning restore 1591
